// The player host: starts the engine stand-in on a scene, runs its frames and plays the user's input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Player
{
    public class Host
    {
        /// <summary>
        /// The output may be null. Print then only records lines in Lines.
        /// </summary>
        readonly Action<string> output;

        /// <summary>Every line printed so far: Debug.Log and print, scene loads, ads and the host's answers.</summary>
        public readonly List<string> Lines = new List<string>();

        public Host(Action<string> output = null) { this.output = output; }

        public void Print(string line)
        {
            Lines.Add(line);
            output?.Invoke(line);
        }

        /// <summary>
        /// A fresh engine on the scene, with the saved data of prefsFile. A run that starts past the menu
        /// takes the saved level and cash, as the menu would have set them.
        /// </summary>
        public void Start(string scene = "CompanySplash", string prefsFile = "playerprefs.txt", int width = 1280, int height = 720, int seed = 0)
        {
            // Both cultures are set to invariant so that numbers formatted with the current
            // culture use '.' on every machine.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Engine.Reset();
            StaticState.Restore();
            Engine.Output = Print;
            // Every scene load goes through Scenes.Build.
            Engine.SceneBuilder = name => Scenes.Build(name);
            // The same seed gives the same sequence of Random values, so runs can be repeated.
            UnityEngine.Random.InitState(seed);
            Screen.width = width;
            Screen.height = height;
            // Prefs load before the level and cash are read. The level defaults to 1 when no
            // "gameLevel" is saved. Both values are set before LoadScene, so a run that starts on
            // GamePlay already sees them.
            PlayerPrefs.Load(prefsFile);
            MainMenuUI.gamelevel = (MainMenuUI.GameLevel)PlayerPrefs.GetInt("gameLevel", 1);
            MainMenuUI.InitialCashValue = PlayerPrefs.GetInt("totalcash");
            Engine.LoadScene(scene);
            Frame();
        }

        public string Scene { get { return Engine.sceneName; } }

        /// <summary>One frame of 0.02 s.</summary>
        public void Frame() { Engine.Step(); }

        public void Wait(float seconds)
        {
            // Seconds are turned into a rounded frame count. At 0.02 s, 1.5 becomes 75 frames,
            // while 0.01 rounds to 0 (Math.Round rounds halves to even), so nothing runs. A quit
            // request stops the loop early.
            int frames = (int)Math.Round(seconds / Engine.FrameTime);
            for (int i = 0; i < frames && !Engine.quitRequested; i++) Frame();
        }

        /// <summary>An object by name or path, inactive ones included; null when there is none.</summary>
        public static GameObject FindAny(string path)
        {
            // Active objects are tried first. Otherwise the first path part is matched against
            // scene roots and the rest is looked up below them, so "Popup/popup_pause/btnResume"
            // searches "popup_pause/btnResume" under each root named "Popup".
            GameObject active = GameObject.Find(path);
            if (active) return active;
            string[] parts = path.Trim('/').Split('/');
            string rest = string.Join("/", parts.Skip(1));
            foreach (GameObject go in Engine.SceneObjects)
            {
                if (go.name != parts[0]) continue;
                Transform t = rest.Length == 0 ? go.transform : go.transform.Find(rest);
                if (t != null) return t.gameObject;
            }
            return null;
        }

        ObserverCollider Touchable(string name)
        {
            GameObject go = FindAny(name);
            ObserverCollider oc = go == null ? null : go.GetComponent<ObserverCollider>();
            if (oc == null) { Print("No button " + name); return null; }
            // The message says why the touch is refused, either a disabled collider or an inactive
            // object, and null is returned so no touch event is sent.
            if (!oc.IsTouchable) { Print("Button " + name + (go.activeInHierarchy ? " has its collider off" : " is inactive") + ": nothing happens"); return null; }
            return oc;
        }

        public void Down(string name)
        {
            ObserverCollider oc = Touchable(name);
            if (oc != null) Engine.Safe(() => oc.RaiseTouchDown());
        }

        public void Up(string name, FingerState state = FingerState.Ended)
        {
            ObserverCollider oc = Touchable(name);
            if (oc != null) Engine.Safe(() => oc.RaiseTouchUp(state));
        }

        /// <summary>TouchDown, one frame, TouchUp: Ended for a tap, FingerMove for a drag.</summary>
        public void Tap(string name, FingerState state = FingerState.Ended)
        {
            ObserverCollider oc = Touchable(name);
            if (oc == null) return;
            Engine.Safe(() => oc.RaiseTouchDown());
            Frame();
            // The frame between down and up can make the button untouchable. In that case no
            // TouchUp is sent.
            if (oc.IsTouchable) Engine.Safe(() => oc.RaiseTouchUp(state));
        }

        /// <summary>The mouse pressed at the first point, moved to the second over 10 frames, released (y up).</summary>
        public void Mouse(float x1, float y1, float x2, float y2)
        {
            // The button is held for eleven frames, i from 0 to 10. From (0,0) to (100,50) the
            // position moves by (10,5) each frame, and one further frame runs after the release.
            for (int i = 0; i <= 10; i++)
            {
                Input.mousePosition = new Vector3(x1 + (x2 - x1) * i / 10f, y1 + (y2 - y1) * i / 10f, 0);
                Input.SetMouseButton(true);
                Frame();
            }
            Input.SetMouseButton(false);
            Frame();
        }

        /// <summary>A GUI click (pixels from the top left) for the next OnGUI.</summary>
        public void Click(float x, float y)
        {
            GUI.pendingClick = new Vector2(x, y);
            Frame();
        }

        public void Key(KeyCode key, float seconds = 0)
        {
            Input.SetKey(key, true);
            // At least one frame runs with the key held: seconds 0 gives 1 frame and 0.5 gives 25
            // frames.
            int frames = Math.Max(1, (int)Math.Round(seconds / Engine.FrameTime));
            for (int i = 0; i < frames; i++) Frame();
            Input.SetKey(key, false);
        }

        /// <summary>
        /// The tilt stays as set until the next Tilt call.
        /// </summary>
        public void Tilt(float x, float y = 0, float z = 0) { Input.acceleration = new Vector3(x, y, z); }

        /// <summary>A physics event between two active objects, delivered to both.</summary>
        public void Physics(string eventName, string name, string other = "playertruck")
        {
            // GameObject.Find only sees active objects, so a physics event needs both objects
            // active.
            GameObject a = GameObject.Find(name), b = GameObject.Find(other);
            if (!a || !b) { Print("No active object " + (!a ? name : other)); return; }
            foreach (GameObject go in new[] { a, b })
            {
                Collider c = go.GetComponent<Collider>();
                // If either object has no enabled collider, the method stops without sending
                // anything to either of them.
                if (c == null || !c.enabled) { Print(go.name + " has no enabled collider: nothing happens"); return; }
            }
            Engine.SendPhysicsEvent(eventName, a, b);
        }

        public string Text(string name)
        {
            GameObject go = FindAny(name);
            TextMesh tm = go == null ? null : go.GetComponent<TextMesh>();
            return tm == null ? null : tm.text;
        }

        public string Show(string name)
        {
            GameObject go = FindAny(name);
            if (go == null) return "No object " + name;
            Renderer r = go.GetComponent<Renderer>();
            // This prints, for example, "GUI/btnPause: active yes, position …, scale …, renderer
            // on, material btnPause". The renderer part is left out when there is no renderer.
            return string.Format(CultureInfo.InvariantCulture, "{0}: active {1}, position {2}, scale {3}{4}", name, go.activeInHierarchy ? "yes" : "no",
                go.transform.position, go.transform.localScale,
                r == null ? "" : ", renderer " + (r.enabled ? "on" : "off") + ", material " + r.sharedMaterial?.name);
        }

        public IEnumerable<string> Prefs()
        {
            return PlayerPrefs.All.Select(kv => kv.Key + " = " + Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
        }

        /// <summary>Runs one typed command; false once the session should end.</summary>
        public bool Execute(string line)
        {
            // Words are split on spaces with empty entries dropped. A blank line or one starting
            // with "#" does nothing and keeps the session going.
            string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#")) return true;
            // A missing word throws IndexOutOfRangeException and a non-number throws
            // FormatException. The catch below turns either one into "Bad command", and this also
            // covers "key" typed without a key name.
            Func<int, float> num = i => float.Parse(w[i], CultureInfo.InvariantCulture);
            // The rest of the line is rejoined with single spaces, so a name typed with several
            // spaces in a row is looked up with one.
            string rest = w.Length > 1 ? string.Join(" ", w.Skip(1)) : "";
            try
            {
                switch (w[0])
                {
                    case "wait": Wait(num(1)); break;
                    case "tap": Tap(rest); break;
                    case "drag": Tap(rest, FingerState.FingerMove); break;
                    case "down": Down(rest); break;
                    case "up": Up(rest); break;
                    case "mouse": Mouse(num(1), num(2), num(3), num(4)); break;
                    case "click": Click(num(1), num(2)); break;
                    case "key":
                        if (!Enum.TryParse(w[1], out KeyCode key)) { Print("Unknown key " + w[1]); break; }
                        Key(key, w.Length > 2 ? num(2) : 0);
                        break;
                    case "tilt": Tilt(num(1), w.Length > 2 ? num(2) : 0, w.Length > 3 ? num(3) : 0); break;
                    // The second object defaults to "playertruck" for trigger, leave and collide.
                    case "trigger": Physics("OnTriggerEnter", w[1], w.Length > 2 ? w[2] : "playertruck"); break;
                    case "leave": Physics("OnTriggerExit", w[1], w.Length > 2 ? w[2] : "playertruck"); break;
                    case "collide": Physics("OnCollisionEnter", w[1], w.Length > 2 ? w[2] : "playertruck"); break;
                    case "text": Print(Text(rest) ?? "No text " + rest); break;
                    case "show": Print(Show(rest)); break;
                    case "prefs": foreach (string p in Prefs()) Print(p); break;
                    case "scene": Print("Scene: " + Scene); break;
                    case "quit": return false;
                    default: Print("Unknown command " + w[0]); break;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                Print("Bad command: " + line.Trim());
            }
            // This returns false when a command made the engine request quit, as well as for
            // "quit" itself.
            return !Engine.quitRequested;
        }
    }
}
