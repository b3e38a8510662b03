using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Plays Unity's part: loads the menu, then reads the player's input from standard input, one
    /// action a line, runs the frames and prints what the screen shows after each
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Seconds of one frame
        /// </summary>
        private const float FrameTime = 0.02f;

        private static bool quit;

        public static void Main()
        {
            Application.quitting += () => quit = true;
            Player.layOut = Scenes.LayOut;
            Player.LoadScene(0);
            Player.Frame(FrameTime);
            Show();
            string line;
            while (!quit && (line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                int buildIndex = SceneManager.GetActiveScene().buildIndex;
                if (!Act(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
                {
                    Console.WriteLine("unknown action or name, skipped");
                    continue;
                }
                if (!quit && SceneManager.GetActiveScene().buildIndex != buildIndex)
                {
                    // The new scene's first frame, so that it shows.
                    Player.Frame(FrameTime);
                }
                Show();
            }
            if (quit)
            {
                Console.WriteLine("the game quit");
            }
        }

        /// <summary>
        /// Runs one action and its frames; false for an action or name that is not known
        /// </summary>
        private static bool Act(string[] words)
        {
            float seconds = 0;
            if (words.Length >= 2 && words[0] == "click" && Scenes.Buttons.TryGetValue(string.Join(" ", words.Skip(1)), out var button))
            {
                if (button.button.activeInHierarchy && button.button.GetComponent<Button>().interactable)
                {
                    button.press();
                }
                else
                {
                    Console.WriteLine("the button is not on screen or not interactable");
                }
            }
            else if (words.Length == 4 && words[0] == "drag" && GameObject.Find(words[1])?.GetComponent<MouseControl>() is MouseControl mouseControl
                && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                && float.TryParse(words[3], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
            {
                Input.mousePosition = new Vector3(x, y);
                mouseControl.OnMouseDrag();
            }
            else if (words.Length == 2 && words[0] == "key" && Enum.TryParse(words[1], out KeyCode key))
            {
                Input.heldKeys.Add(key);
            }
            else if (!(words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)))
            {
                return false;
            }
            do
            {
                Player.Frame(FrameTime);
                seconds -= FrameTime;
            }
            while (seconds > 1e-4f && !quit);
            Input.heldKeys.Clear();
            return true;
        }

        /// <summary>
        /// What the screen shows
        /// </summary>
        private static void Show()
        {
            Console.WriteLine("scene " + SceneManager.GetActiveScene().buildIndex);
            foreach (var line in UnityEngine.Object.FindObjectsOfType<LineRenderer>())
            {
                Console.WriteLine("  line " + Name(line.startColor) + " " + line.GetPosition(0) + " to " + line.GetPosition(1));
            }
            foreach (var piece in UnityEngine.Object.FindObjectsOfType<Interactables.BaseInteractable>())
            {
                Console.WriteLine("  " + piece.gameObject.name + " at " + piece.transform.position + (piece.IsLocked ? ", locked" : ""));
            }
            var goal = UnityEngine.Object.FindObjectOfType<Goal>();
            if (goal != null)
            {
                var lit = goal.GetComponentsInChildren<MeshRenderer>().Where(r => r.enabled && r.gameObject.name.EndsWith("_bg")).Select(r => r.gameObject.name.Replace("_bg", ""));
                var star = GameObject.Find("Star");
                Console.WriteLine("  goal lit: " + string.Join(", ", lit) + "; star " + star.GetComponent<MeshRenderer>().material.color + ", scale " + star.transform.localScale);
            }
            var mask = GameObject.Find("LoadingMask");
            if (mask != null)
            {
                Console.WriteLine("  loading mask at " + mask.transform.position);
            }
            var next = Scenes.Buttons.GetValueOrDefault("Next").button;
            if (next != null)
            {
                Console.WriteLine("  next button " + (next.activeInHierarchy ? "shown" : "hidden") + (next.GetComponent<Button>().interactable ? ", interactable" : ", not interactable") + ": " + next.GetComponent<Text>().text);
            }
            Console.WriteLine("  buttons on screen: " + string.Join(", ", Scenes.Buttons.Where(b => b.Value.button.activeInHierarchy).Select(b => b.Key)));
        }

        /// <summary>
        /// The light colour that the colour database draws in that colour, else white
        /// </summary>
        private static string Name(Color color)
        {
            return Enum.GetValues<LightColor>().Where(c => Utilities.GameUtilities.LightColorDatabase[c].Equals(color)).Select(c => c.ToString()).DefaultIfEmpty("White").First();
        }
    }
}
