// The start: plays Unity's part. It hands the scenes and prefabs to the engine stand-in, loads
// scene 0 and runs frames, taking the player's commands from standard input:
//   tap NAME      taps the active button or toggle of that name (or path)
//   drag NAME DX  moves that object by DX along x, as a finger dragging it
//   wait SECONDS  runs the game for that much game time
// After each command it prints the scene, every active text and the buttons that can be tapped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Engine.Reset(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SlotGame"));
        Scenes.Register();
        SceneManager.LoadScene(0);
        Engine.RunFrames(1);
        Print();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ');
            float number = 0;
            bool hasNumber = words.Length > 1 && float.TryParse(words[words.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out number);
            if (words[0] == "tap" && words.Length > 1)
            {
                if (!Engine.Tap(line.Trim().Substring(4).Trim()))
                {
                    Console.WriteLine("No such button here.");
                }
            }
            else if (words[0] == "drag" && words.Length == 3 && hasNumber && Engine.FindActive<RectTransform>(words[1]))
            {
                RectTransform target = Engine.FindActive<RectTransform>(words[1]);
                target.anchoredPosition = new Vector2(target.anchoredPosition.x + number, target.anchoredPosition.y);
            }
            else if (words[0] == "wait" && words.Length == 2 && hasNumber)
            {
                Engine.RunSeconds(number);
            }
            else
            {
                Console.WriteLine("Commands: tap NAME | drag NAME DX | wait SECONDS");
                continue;
            }
            Print();
        }
    }

    /// <summary>
    /// The scene's name, its active texts, the reels' last stop and the buttons that answer a tap.
    /// </summary>
    static void Print()
    {
        Console.WriteLine("== Scene: " + Engine.sceneName);
        var buttons = new List<string>();
        foreach (GameObject go in Engine.sceneObjects)
        {
            Text text = go.GetComponent<Text>();
            Selectable selectable = go.GetComponent<Selectable>();
            if (go.activeInHierarchy && text)
            {
                Console.WriteLine(Engine.PathOf(go) + ": " + text.text);
            }
            if (go.activeInHierarchy && selectable && selectable.enabled && selectable.interactable)
            {
                buttons.Add(selectable is Toggle toggle ? go.name + (toggle.isOn ? " (on)" : " (off)") : go.name);
            }
            Column column = go.GetComponent<Column>();
            if (column && column.resultArray != null)
            {
                Console.WriteLine(Engine.PathOf(go) + " stopped on: " + string.Join(" ", column.resultArray));
            }
        }
        Console.WriteLine("Buttons: " + string.Join(", ", buttons));
    }
}
