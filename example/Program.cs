/*
 * Runs the game from the console: resets StandIn, seeds Unity's random, loads Gameplay and prints
 * the state. For each input line it applies the command, steps one 0.02 s frame and prints again.
 * Press finds a public method by name on the HUD, the keypad or the laptop hack and calls it with
 * converted arguments.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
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
        // A fixed seed makes the same input give the same random values.
        UnityEngine.Random.InitState(7);
        GameplayScene.Load();
        Show(GameplayScene.Current);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # are skipped without an echo or a frame step.
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            // Read for each line, since a reload during the last step can replace Current.
            var scene = GameplayScene.Current;
            float x = 0, y = 0;
            if (words[0] == "move" && words.Length == 3 && float.TryParse(words[1], out x) && float.TryParse(words[2], out y))
            {
                // These values stay set until the next move; "move 0 0" stops the player.
                scene.playerControl.moveX = x;
                scene.playerControl.moveY = y;
            }
            else if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], out x)) StandIn.Run(x);
            else if (!Press(scene, words)) Console.WriteLine("unknown command: " + line);
            // Every command, even an unknown one, is followed by one 0.02 s step.
            StandIn.Step(0.02f);
            Show(GameplayScene.Current);
        }
    }

    static bool Press(GameplayHandles scene, string[] words)
    {
        // The first target in this order that is active and enabled and has a method with that
        // name and parameter count is used.
        foreach (var target in new MonoBehaviour[] { scene.ui, scene.codePanel, scene.laptop })
        {
            var method = target.GetType().GetMethod(words[0], BindingFlags.Public | BindingFlags.Instance);
            if (!target || !target.isActiveAndEnabled || method == null || method.GetParameters().Length != words.Length - 1) continue;
            object[] args;
            // Each word is converted to its parameter's type; for an int parameter, "5" becomes 5.
            // A word that cannot be converted makes the command unknown.
            try { args = method.GetParameters().Select((p, i) => Convert.ChangeType(words[i + 1], p.ParameterType)).ToArray(); }
            catch (FormatException) { return false; }
            var result = method.Invoke(target, args);
            // A method that returns an IEnumerator is started as a coroutine on its own target.
            if (result is System.Collections.IEnumerator routine) target.StartCoroutine(routine);
            return true;
        }
        return false;
    }

    static void Show(GameplayHandles scene)
    {
        var texts = UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.text != "").Select(t => t.name + " = \"" + t.text + "\"");
        // Lists the UIManager panels whose objects are active in the hierarchy.
        var panels = typeof(UIManager).GetFields().Where(f => f.FieldType == typeof(GameObject))
            .Select(f => (GameObject)f.GetValue(scene.ui)).Where(p => p && p.activeInHierarchy).Select(p => p.name);
        Console.WriteLine("  HUD: " + string.Join(", ", texts));
        Console.WriteLine("  showing: " + string.Join(", ", panels));
        // Once the player is destroyed, the position and gate details are left out; the gate
        // counts as shut while its object is active.
        var where = scene.player ? $", player at {scene.player.transform.position}, gate {(scene.gate.activeSelf ? "shut" : "open")}" : "";
        Console.WriteLine($"  scene {SceneManager.GetActiveScene().name}, time {Time.time:0.00}s, timeScale {Time.timeScale}{where}");
    }
}
