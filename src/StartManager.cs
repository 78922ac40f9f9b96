/*
 * Randomly assigns the first four child transforms as start slots, spawning three AI cars and then
 * the player.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartManager : MonoBehaviour
{
  public AIControllerTemplate[] cars;
  public PlayerComponentTemplate player;

  void Start()
  {
    int[] slots = new int[4] { 0, 1, 2, 3 };
    for (int i = 0; i < slots.Length; i++)
    {
      // Fisher-Yates shuffle: the integer Range excludes its maximum, so each slot swaps with a
      // random slot at or after it, and every order is equally likely.
      int randomIndex = UnityEngine.Random.Range(i, slots.Length);
      int temp = slots[randomIndex];
      slots[randomIndex] = slots[i];
      slots[i] = temp;
    }

    for (int i = 0; i < 3; i++)
    {
      cars[i].Spawn(transform.GetChild(slots[i]));
    }

    player.Spawn(transform.GetChild(slots[3]));
  }
}
