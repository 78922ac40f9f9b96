using UnityEngine;
using UnityEngine.SceneManagement;

public class StartManager : MonoBehaviour
{
  public AIControllerTemplate[] cars;
  public PlayerComponentTemplate player;

  void Start()
  {
    // Shuffles the four start slots so the three AI cars and the player each get a different
    // child. This needs at least four children.
    int[] mas = new int[4] { 0, 1, 2, 3 };
    for (int i = 0; i < 4; i++)
    {
      int randomIndex = UnityEngine.Random.Range(i, 4);
      int temp = mas[randomIndex];
      mas[randomIndex] = mas[i];
      mas[i] = temp;
    }

    for (int i = 0; i < 3; i++)
    {
      cars[i].Spawn(transform.GetChild(mas[i]));
    }

    player.Spawn(transform.GetChild(mas[3]));
  }
}
