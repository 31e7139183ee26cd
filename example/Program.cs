using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does Unity's part for the Gameplay scene. It builds the scene, runs its frames on the
/// stand-in loop and takes one command a line: a HUD button (a UIManager, CodePanel or ComputerHack
/// public method and its argument), `move X Y` for the joystick, `wait SECONDS`.
/// </summary>
public static class Program
{
    public static void Main()
    {
        StandIn.Reset();
        UnityEngine.Random.InitState(7);
        var scene = GameplayScene.Build();
        StandIn.Step(0.02f);
        Show(scene);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            if (words[0] == "move" && words.Length == 3)
            {
                scene.playerControl.moveX = float.Parse(words[1]);
                scene.playerControl.moveY = float.Parse(words[2]);
            }
            else if (words[0] == "wait" && words.Length == 2) StandIn.Run(float.Parse(words[1]));
            else if (!Press(scene, words)) Console.WriteLine("unknown command: " + line);
            StandIn.Step(0.02f);
            Show(scene);
        }
    }

    static bool Press(GameplayHandles scene, string[] words)
    {
        foreach (var target in new MonoBehaviour[] { scene.ui, scene.codePanel, scene.laptop })
        {
            var method = target.GetType().GetMethod(words[0], BindingFlags.Public | BindingFlags.Instance);
            if (method == null || method.GetParameters().Length != words.Length - 1) continue;
            var args = method.GetParameters().Select((p, i) => Convert.ChangeType(words[i + 1], p.ParameterType)).ToArray();
            var result = method.Invoke(target, args);
            if (result is System.Collections.IEnumerator routine) target.StartCoroutine(routine);
            return true;
        }
        return false;
    }

    static void Show(GameplayHandles scene)
    {
        var texts = UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.text != "").Select(t => t.name + " = \"" + t.text + "\"");
        var panels = typeof(UIManager).GetFields().Where(f => f.FieldType == typeof(GameObject))
            .Select(f => (GameObject)f.GetValue(scene.ui)).Where(p => p && p.activeInHierarchy).Select(p => p.name);
        Console.WriteLine("  HUD: " + string.Join(", ", texts));
        Console.WriteLine("  showing: " + string.Join(", ", panels));
        Console.WriteLine($"  time {Time.time:0.00}s, timeScale {Time.timeScale}, player at {scene.player.transform.position}, gate {(scene.gate.activeSelf ? "shut" : "open")}");
    }
}
