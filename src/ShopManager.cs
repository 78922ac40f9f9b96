/*
 * Car shop that keeps the money balance, the car list and the selected index, and redraws name,
 * stats, price and a lock overlay for the selected car. A cost of -1 means owned; ownership is
 * saved as HasN flags and read back in Show. CarSelectMenu drives the same selection to choose
 * among owned cars. Selecting a car enables only its InputRotate base, so bases must line up with
 * cars.
 */
using UnityEngine;
using UnityEngine.UI;


public class ShopManager : MonoBehaviour {
    public CarData[] cars;
    public CameraManager manager;
    public GameObject locker;
    public Text name, money, cost;

    public StarLikeDisplay acc, spd, sus, str;
    public System.Collections.Generic.List<InputRotate> bases;
    private int selectedCar = 0;
    /// <summary>
    /// -1 means not yet loaded; the first read pulls the saved balance, or 1500 if there is none.
    /// </summary>
    private int moneyCount = -1;
    public int MoneyCount {
        get {
            return moneyCount < 0 ? moneyCount = PlayerPrefs.GetInt("Money", 1500) : moneyCount;
        }
        set {
            moneyCount = value;
            PlayerPrefs.SetInt("Money", value);
        }
    }

    void Awake () {
        AdsLevel.InitAds();
    }
    public void Show () {
        // Only cars 1 and 2 are checked for saved ownership.
        if (PlayerPrefs.GetInt("Has1", 0) != 0) cars[1].cost = -1;
        if (PlayerPrefs.GetInt("Has2", 0) != 0) cars[2].cost = -1;

        SelectedCar = 0;
        ShowCar();
    }
    public void RewardMoney () {
        AdsLevel.ShowAwardedAd(_onRewardMoney);
    }
    void _onRewardMoney () {
        MoneyCount += 1000;
        ShowCar();
    }

    public int SelectedCar {
        get {
            return selectedCar;
        }
        set {
            // The previous base stops turning before the new one starts.
            bases[selectedCar].enabled = false;
            selectedCar = value;
            bases[selectedCar].enabled = true;
        }
    }
    public void NextCar () {
        SelectedCar = (selectedCar + 1) % cars.Length;
        ShowCar();
    }
    public void PrevCar () {
        // Adding the length keeps the index nonnegative: with 3 cars, going back from 0 gives 2.
        SelectedCar = (selectedCar - 1 + cars.Length) % cars.Length;
        ShowCar();
    }
    public void ShowCar () {
        acc.Value = cars[selectedCar].info.acceleration;
        spd.Value = cars[selectedCar].info.speed;
        sus.Value = cars[selectedCar].info.suspension;
        str.Value = cars[selectedCar].info.control;
        money.text = MoneyCount.ToString();
        cost.text = cars[selectedCar].cost.ToString();
        name.text = cars[selectedCar].name;

        manager.Place(selectedCar + 1);
        // The lock shows on every car that is not owned.
        if (cars[selectedCar].cost == -1) locker.SetActive(false); else locker.SetActive(true);
    }
    public void BuySelected () {
        // An owned car costs -1 and is not bought again, which would add 1 to the money.
        if (cars[selectedCar].cost != -1 && MoneyCount >= cars[selectedCar].cost) {
            MoneyCount -= cars[selectedCar].cost;
            cars[selectedCar].cost = -1;
            money.text = MoneyCount.ToString();
            locker.SetActive(false);
            // Saved as, for example, "Has2", the flag that Show reads back.
            PlayerPrefs.SetInt("Has" + selectedCar.ToString(), 1);
        }
    }
}
