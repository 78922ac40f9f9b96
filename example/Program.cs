// The start: plays the engine's part. It loads the scenes built in Scenes.cs, runs fixed steps,
// and turns typed lines into clicks, touches and keys; `show` prints the screen's texts.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
  public static void Main()
  {
    Scenes.Register();
    Engine.Load(0);
    string line;
    while (!Application.quitting && (line = Console.ReadLine()) != null)
    {
      if (Console.IsInputRedirected) Console.WriteLine("> " + line);
      Do(line);
    }
  }

  /// <summary>One typed action; all but wait, show and quit take one step.</summary>
  public static void Do(string line)
  {
    string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (w.Length == 0) return;
    Func<int, float> number = i => float.Parse(w[i], CultureInfo.InvariantCulture);
    switch (w[0])
    {
      case "click":
        var button = GameObject.Find(w[1]) ? GameObject.Find(w[1]).GetComponent<Button>() : null;
        if (button) button.onClick.Invoke();
        else Console.WriteLine("no button " + w[1]);
        break;
      case "touch": Input.SetTouch((int)number(1), new Vector2(number(2), number(3)), TouchPhase.Began); break;
      case "move": Input.SetTouch((int)number(1), new Vector2(number(2), number(3)), TouchPhase.Moved); break;
      case "release": Input.SetTouch((int)number(1), Vector2.zero, TouchPhase.Ended); break;
      case "key": Input.PressKey(Enum.Parse<KeyCode>(w[1])); break;
      case "wait": Engine.Run(number(1)); return;
      case "show": Show(); return;
      case "quit": Application.Quit(); return;
      default: Console.WriteLine("commands: click NAME, touch ID X Y, move ID X Y, release ID, key NAME, wait SECONDS, show, quit"); return;
    }
    Engine.Step();
  }

  /// <summary>Every active Text, Slider and star row, how far each car stand is turned, and where
  /// the camera is.</summary>
  static void Show()
  {
    foreach (var c in UnityEngine.Object.FindObjectsOfType<Component>())
    {
      if (c is Text t) Console.WriteLine(t.name + ": " + t.text);
      if (c is Slider s) Console.WriteLine(s.name + ": " + s.value.ToString("0.##") + " / " + s.maxValue.ToString("0.##"));
      if (c is StarLikeDisplay r) Console.WriteLine(r.name + ": " + new string('*', r.transform.Cast<Transform>().Count(x => x.gameObject.activeSelf)));
      if (c is InputRotate) Console.WriteLine(c.name + " turned " + (2 * Math.Atan2(c.transform.rotation.z, c.transform.rotation.w) * 180 / Math.PI).ToString("0.#"));
      if (c is Camera) Console.WriteLine(c.name + " at " + c.transform.position);
    }
  }
}
