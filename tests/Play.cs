using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is global state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads one of the example's scenes over fresh saved values and drives it with the
/// example's own commands.</summary>
static class Play
{
  public static StringWriter Output;

  /// <summary>prefs are "Key=value" pairs saved before the scene loads.</summary>
  public static void Load(int scene, params string[] prefs)
  {
    PlayerPrefs.DeleteAll();
    foreach (var p in prefs.Select(p => p.Split('='))) PlayerPrefs.SetInt(p[0], int.Parse(p[1]));
    Time.timeScale = 1;
    Console.SetOut(Output = new StringWriter());
    Scenes.Register();
    Engine.Load(scene);
  }

  /// <summary>Runs the commands; the scripts must throw nothing meanwhile.</summary>
  public static void Do(params string[] lines)
  {
    int errors = Engine.Errors;
    foreach (var line in lines) Program.Do(line);
    Assert.Equal(errors, Engine.Errors);
  }

  public static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
}
