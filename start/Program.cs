// The game's start (not Unity): registers the scenes and assets built in code, loads 01_CarLoby
// and runs frames from typed commands read from standard input, one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GameStart
{
    public static class Program
    {
        /// <summary>
        /// The loop stops on `quit`, at end of input, or once Application.Quit has set the quit
        /// flag. Shutdown runs in each of these cases.
        /// </summary>
        public static void Main()
        {
            // Setup has to come first, because Boot loads the scene through the builders Setup
            // registers; a scene name with no builder only logs an error.
            Setup();
            Host.Boot("01_CarLoby");
            string line;
            while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
            {
                if (!Run(line, Console.Out)) { break; }
            }
            Host.Shutdown();
        }

        // Registers the two scenes and every asset; the tests call it too.
        public static void Setup()
        {
            GameAssets.Register();
            Host.AddScene("01_CarLoby", LobbyScene.Build);
            Host.AddScene("02_Gameplay", GameplayScene.Build);
        }

        // Runs one typed command; false at `quit`.
        public static bool Run(string line, TextWriter output)
        {
            // A line gives at most three words, and the third keeps the rest of the line with its
            // spaces: `type Name Ann Lee` gives type, Name and "Ann Lee". Trim and
            // RemoveEmptyEntries drop the extra spaces.
            string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) { return true; }
            try
            {
                switch (words[0])
                {
                    case "quit":
                        return false;
                    case "wait":
                        // Seconds become whole frames of 0.02 s by rounding, so `wait 0.5` runs 25
                        // frames and `wait 0.01` runs none. A missing number throws
                        // IndexOutOfRangeException, which is caught below.
                        Host.Run(Number(words[1]));
                        break;
                    case "key":
                        // One frame follows the press so the game can react to it before the next
                        // command.
                        Input.Press(Key(words[1]));
                        Host.Frame();
                        break;
                    case "hold":
                        // Enum.TryParse is case-sensitive and also accepts a number, and a word it
                        // parses holds that key. Any other word is taken as a button name, so
                        // `hold Boost 2` presses the on-screen Boost button for 2 s.
                        if (Enum.TryParse(words[1], out KeyCode key))
                        {
                            Input.Hold(key, true);
                            Host.Run(Number(words[2]));
                            Input.Hold(key, false);
                        }
                        else { HoldButton(words[1], Number(words[2])); }
                        break;
                    case "click":
                        Click(words[1]);
                        Host.Frame();
                        break;
                    case "type":
                        // `type Name` with no text clears the field. No frame runs here, and
                        // neither does one after `slide`.
                        Find<InputField>(words[1]).text = words.Length > 2 ? words[2] : "";
                        break;
                    case "slide":
                        Find<Slider>(words[1]).value = Number(words[2]);
                        break;
                    case "show":
                        Show(output);
                        break;
                    default:
                        Console.Error.WriteLine("unknown command: " + words[0]);
                        break;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is KeyNotFoundException)
            {
                Console.Error.WriteLine(line + ": " + e.Message);
            }
            return true;
        }

        static float Number(string text)
        {
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        static KeyCode Key(string name)
        {
            // An unknown name throws ArgumentException, which Run reports.
            return (KeyCode)Enum.Parse(typeof(KeyCode), name);
        }

        // A click presses and releases the button in one frame: its listeners run as the scene wired
        // them, and what a listener throws is logged, as Unity's event system does.
        static void Click(string name)
        {
            Button button = Find<Button>(name);
            // When no active Button has the name, Find throws KeyNotFoundException before this
            // line and Run catches it, so no frame runs for that command.
            try { button.onClick.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // A finger on an on-screen button: the button is pressed as the scene wired it, the finger stays
        // down (touch count 1) while the seconds run, then it comes up.
        static void HoldButton(string name, float seconds)
        {
            Click(name);
            // The touch count is raised only after the click's listeners have run, and it is
            // dropped once all the frames are done.
            Input.SetTouchCount(1);
            Host.Run(seconds);
            Input.SetTouchCount(0);
        }

        static T Find<T>(string name) where T : Component
        {
            // Returns the first active match in FindObjectsOfType order, so with two active
            // objects of one name the earlier one wins. Inactive objects, such as closed windows,
            // are skipped.
            foreach (T item in UnityEngine.Object.FindObjectsOfType<T>())
            {
                if (item.gameObject.name == name && item.gameObject.activeInHierarchy) { return item; }
            }
            throw new KeyNotFoundException("no active " + typeof(T).Name + " named " + name);
        }

        // Prints the screen: the scene, the active UI, the tagged world objects and the playing audio.
        public static void Show(TextWriter output)
        {
            output.WriteLine("scene " + SceneManager.GetActiveScene().name);
            List<string> world = new List<string>();
            foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
            {
                if (!root.activeSelf) { continue; }
                // UI roots print at once while world lines are held back, so the output is always
                // the scene, then all UI, then tagged world objects, then audio.
                if (root.GetComponent<Canvas>()) { ShowUi(root.transform, root.name, output); }
                else { ShowWorld(root.transform, world); }
            }
            foreach (string line in world) { output.WriteLine(line); }
            foreach (AudioSource source in UnityEngine.Object.FindObjectsOfType<AudioSource>())
            {
                if (source.isPlaying)
                {
                    output.WriteLine("audio " + source.gameObject.name + ": " + (source.clip ? source.clip.name : "-")
                        + " volume " + F(source.volume) + (source.mute ? " muted" : ""));
                }
            }
        }

        static void ShowUi(Transform item, string path, TextWriter output)
        {
            List<string> parts = new List<string>();
            Text text = item.GetComponent<Text>();
            if (text) { parts.Add("\"" + text.text + "\""); }
            InputField input = item.GetComponent<InputField>();
            if (input) { parts.Add("input \"" + input.text + "\""); }
            Slider slider = item.GetComponent<Slider>();
            if (slider) { parts.Add("slider " + F(slider.value)); }
            Image image = item.GetComponent<Image>();
            // A Button shows only its sprite name, for example `[button ColorBox]`, whatever its
            // Image fill. A plain Image prints only while it is enabled.
            if (item.GetComponent<Button>()) { parts.Add(image && image.sprite ? "[button " + image.sprite.name + "]" : "[button]"); }
            else if (image && image.enabled) { parts.Add((image.sprite ? image.sprite.name : "image") + " fill " + F(image.fillAmount)); }
            // A node with nothing to print gives no line, yet its children are still walked, so a
            // parent can be silent while its Text child prints.
            if (parts.Count > 0) { output.WriteLine(path + ": " + string.Join(" ", parts)); }
            foreach (Transform child in item)
            {
                // Checking activeSelf at each level is enough: an inactive parent is never
                // entered, so only objects active in the hierarchy print.
                if (child.gameObject.activeSelf) { ShowUi(child, path + "/" + child.name, output); }
            }
        }

        static void ShowWorld(Transform item, List<string> lines)
        {
            // Untagged objects print nothing but are still descended into, so a tagged child under
            // an untagged root is listed.
            if (item.tag != "Untagged")
            {
                Vector3 p = item.position;
                lines.Add(item.name + " (" + item.tag + ") at " + F(p.x) + " " + F(p.y) + " " + F(p.z));
            }
            foreach (Transform child in item)
            {
                if (child.gameObject.activeSelf) { ShowWorld(child, lines); }
            }
        }

        static string F(float value)
        {
            // Gives two decimals in the invariant culture: 3.14159 gives 3.14, and -0.5 gives
            // -0.50.
            return value.ToString("0.00", CultureInfo.InvariantCulture);
        }
    }
}
