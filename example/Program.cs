/*
 * Hosts the game as a console program. It registers the scenes, loads the one named by the first
 * argument, and then runs each input line as a command until input ends. Execute splits a line
 * into words and dispatches on the first word: it advances frames, feeds mouse and key state into
 * Input, calls an object's method through Send, or prints the screen or a single object. Parse and
 * index failures from a command are caught and reported, so one bad line does not stop the loop.
 */
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The host: registers the scenes, loads the first one and runs frames from typed commands.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // Scenes have to be registered before LoadScene can find one by name.
            Scenes.Register();
            // For example, running with argument "Minigame" opens that scene directly; with no
            // arguments the game starts on "Splash".
            Engine.LoadScene(args.Length > 0 ? args[0] : "Splash");
            string line;
            // ReadLine returns null at end of input, which ends the program.
            while ((line = Console.ReadLine()) != null)
                Execute(line);
        }

        /// <summary>Runs one command line: frames, mouse, down, up, key, send, show, or a # comment.</summary>
        public static void Execute(string line)
        {
            // RemoveEmptyEntries collapses repeated spaces, so "frames   10" still yields two
            // words.
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines whose first word starts with "#" are ignored.
            if (words.Length == 0 || words[0].StartsWith("#"))
                return;
            // A missing word raises IndexOutOfRangeException, and a non-numeric count raises
            // FormatException; the filter below turns both into a message.
            try
            {
                switch (words[0])
                {
                    case "frames":
                        // "frames 30" calls Engine.Frame 30 times; a count of zero or less runs
                        // none.
                        int n = int.Parse(words[1]);
                        for (int i = 0; i < n; i++)
                            Engine.Frame();
                        break;
                    case "mouse":
                        // Invariant culture makes "540.5" parse with a dot in any locale.
                        Input.SetMousePosition(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
                        break;
                    case "down":
                        Input.SetMouseButton(true);
                        break;
                    case "up":
                        Input.SetMouseButton(false);
                        break;
                    case "key":
                        // The key name is matched against KeyCode ignoring case, so "key space"
                        // and "key Space" both work.
                        Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                        break;
                    case "send":
                        // Words after the method name are joined back with single spaces into one
                        // argument; with only three words the argument is null.
                        Send(words[1], words[2], words.Length > 3 ? string.Join(" ", words, 3, words.Length - 3) : null);
                        break;
                    case "show":
                        // "show" alone prints the screen, and "show Name With Spaces" rejoins the
                        // rest as one object name.
                        if (words.Length > 1)
                            ShowObject(string.Join(" ", words, 1, words.Length - 1));
                        else
                            ShowScreen();
                        break;
                    default:
                        Console.WriteLine("Unknown command: " + words[0]);
                        break;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine("Bad command '" + line.Trim() + "': " + e.Message);
            }
        }

        /// <summary>What a button, toggle or pointer click wired to that object's method does.</summary>
        static void Send(string objectName, string method, string arg)
        {
            // GameObject.Find returns only active objects, so a method on a hidden object cannot
            // be reached here.
            GameObject go = GameObject.Find(objectName);
            if (go == null)
            {
                Console.WriteLine("No active object named " + objectName);
                return;
            }
            object value = null;
            // The first component that declares a one-parameter method of that name decides the
            // argument's type; components after it are not checked.
            foreach (var c in go.GetComponents<MonoBehaviour>())
            {
                // NonPublic is included so private handler methods can be reached too.
                MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m == null || m.GetParameters().Length != 1)
                    continue;
                Type type = m.GetParameters()[0].ParameterType;
                // Pointer handlers get a fresh PointerEventData; no position is put into it.
                if (type == typeof(PointerEventData))
                    value = new PointerEventData(EventSystem.current);
                else if (arg != null)
                    value = Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
                break;
            }
            // SendMessage reaches every component on the object that has the method; value stays
            // null when no one-parameter method was found or no argument was given.
            go.SendMessage(method, value);
        }

        static void ShowScreen()
        {
            foreach (var go in Engine.ActiveObjects())
            {
                var text = go.GetComponent<Text>();
                // Disabled and empty labels are skipped, and line breaks print as " | " so each
                // label fits on one line.
                if (text != null && text.enabled && text.text != "")
                    Console.WriteLine(go.name + ": " + text.text.Replace("\n", " | "));
                var button = go.GetComponent<Button>();
                // A button is listed by name in brackets even without text, and is marked when its
                // component is disabled.
                if (button != null)
                    Console.WriteLine("[" + go.name + "]" + (button.enabled ? "" : " (disabled)"));
            }
        }

        static void ShowObject(string name)
        {
            // Falls back to Engine.FindAny when GameObject.Find, which sees only active objects,
            // finds nothing, so inactive objects can be shown too.
            GameObject go = GameObject.Find(name) ?? Engine.FindAny(name);
            if (go == null)
            {
                Console.WriteLine("No object named " + name);
                return;
            }
            Console.WriteLine(go.name + ": " + (go.activeInHierarchy ? "active" : "inactive") + ", position " + go.transform.position
                + ", rotation " + go.transform.rotation + ", scale " + go.transform.localScale);
            // The animator and outline lines appear only when the object has those components.
            var anim = go.GetComponent<Animator>();
            if (anim != null)
                Console.WriteLine("  animator: " + anim);
            var outline = go.GetComponent<Outline>();
            if (outline != null)
                Console.WriteLine("  outline: " + outline.effectColor);
        }
    }
}
