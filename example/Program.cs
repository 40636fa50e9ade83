// Plays the game from commands typed one a line, until input ends or the game quits.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Engine.Start("splash");
        // Engine.quit is checked before each read, so once the game quits, as clicking Exit does,
        // no further line is awaited; a null line means input has ended.
        for (string line; !Engine.quit && (line = Console.ReadLine()) != null;)
        {
            string answer = Do(line);
            if (answer != null) Console.WriteLine(answer);
        }
    }

    /// <summary>Carries out one command, and returns what it has to say, if anything.</summary>
    public static string Do(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float value = 0;
        // With two or more words the last one is tried as a number, in invariant culture so the
        // decimal sign is always a dot: "hold Vertical -0.5" gives -0.5.
        bool number = w.Length > 1 && float.TryParse(w[^1], NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        // Sought anew for each command, since a scene load replaces every object; outside the menu
        // it tests false and both click commands end in "can't read".
        var menu = (DummyMenu)Object.FindObjectOfType(typeof(DummyMenu));
        if (w.Length == 2 && w[0] == "wait" && number && value >= 0)
        {
            Engine.Run(value);
            return Status();
        }
        // Only wait runs frames; the other commands set input for later frames. Enum.TryParse also
        // takes digits, so IsDefined is what refuses "press 7".
        if (w.Length == 3 && w[0] == "hold" && (w[1] == "Horizontal" || w[1] == "Vertical") && number && Math.Abs(value) <= 1)
            Input.SetAxis(w[1], value);
        else if (w.Length == 2 && w[0] == "press" && Enum.TryParse(w[1], out KeyCode key) && Enum.IsDefined(key))
            Input.Press(key);
        else if (w.Length == 2 && w[0] == "click" && menu && w[1] == "StartGame")
            menu.StartGame();
        else if (w.Length == 2 && w[0] == "click" && menu && w[1] == "Exit")
            menu.Exit();
        else
            return "can't read: " + line;
        return null;
    }

    static string Status()
    {
        string status = $"[{Time.time:0.00}] {Engine.scene}";
        var flocking = (Flocking)Object.FindObjectOfType(typeof(Flocking));
        if (!flocking || !flocking.player) return status;
        var bar = flocking.player.GetComponentsInChildren<RectTransform>()[0];
        int fighting = GameObject.FindGameObjectsWithTag("fighter").Count(g => g.GetComponent<Fight>().team == flocking.team);
        var fish = flocking.buckets.Select(b => b.GetComponent<bucket>().Fishes());
        return $"{status} player {flocking.player.position} guard {bar.localScale.x:0.00} fighting {fighting} fish {string.Join(" ", fish)}";
    }
}
