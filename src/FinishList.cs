/*
 * Builds the results table when a race ends. Racers are ordered by finish time, and a row is
 * cloned from a template for each one. The player's row reads YOU in red, while the others get a
 * random tag and name. The player's prize is added to the saved money, and three seconds later the
 * game is paused by setting the time scale to zero.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;


public class FinishList : MonoBehaviour {
    public GameObject recordTemplate;
    public GameObject listStack;
    public Text money;

    private string[] names = new string[] {
        "Bruce",
        "Kenny",
        "Jacob",
        "Cortney",
        "Silly",
        "Zex",
        "Lambert",
        "Monsdale",
        "Curt",
        "Vasin",
    };
    private string[] tags = new string[] {
        "FT",
        "DC",
        "UF",
        "NN",
        "CD",
    };

    void AddRecord (int index, bool player, string replacer = "enemy") {
        if (!recordTemplate) return;
        GameObject copy = GameObject.Instantiate(recordTemplate);
        if (!copy) return;
        copy.transform.SetParent(listStack.transform);
        copy.SetActive(true);
        Text t = copy.transform.GetChild(0).GetComponent<Text>();
        t.text = index.ToString() + ". " + (player ? "YOU" : replacer);
        if (player) t.color = new Color(0.96f, 0, 0);
    }
    public void Show (List<TrackController> cars) {
        // Sorts the caller's list in place, fastest first.
        cars.Sort((x, y) => x.FinishTime.CompareTo(y.FinishTime));
        for (int i = 0; i < cars.Count; i++){
            AddRecord(i+1, cars[i].gameObject.GetComponent<PlayerTrackController>() == true, "["+tags[Random.Range(0, tags.Length)]+"] " + names[Random.Range(0, names.Length)]);
            if (cars[i].gameObject.GetComponent<PlayerTrackController>()) {
                // The prize is (4 - index) squared times 100: first place gives 1600, second 900,
                // third 400 and fourth 0.
                int l = 4 - i;
                money.text = "+" + (l * l * 100);
                // 1500 is the starting balance used when no money is saved yet, the same default
                // ShopManager uses.
                PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money", 1500) + l * l * 100);
            }
        }
        gameObject.SetActive(true);
        // WaitForSeconds runs on scaled time, so the delay passes before the pause takes effect.
        StartCoroutine(ActionIn(3.0f, () => { Time.timeScale = 0.0f; }));
    }
    IEnumerator ActionIn (float seconds, UnityAction action) {
        yield return new WaitForSeconds(seconds);
        action.Invoke();
    }
}
