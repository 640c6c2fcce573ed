/*
 * Runs the game from a text script. Boot loads the assets, builds the persistent managers with
 * them, subscribes to scene loads and quitting, and opens the main menu. Every later scene load is
 * echoed to the output and built through Scenes.Build. RunScript cleans each line, and Run turns
 * it into button, axis, trigger, message, load or show actions, most of them followed by
 * EngineLoop steps. Find, Send and Show let commands reach objects by name or path and print
 * visible text. Shutdown removes the two subscriptions Boot adds, so a second Host would otherwise
 * also receive them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using MoreMountains.CorgiEngine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnitySampleAssets.CrossPlatformInput;

namespace Example
{
    /// <summary>
    /// The host's part of running the game: boots the persistent managers, builds each scene when it
    /// loads, and plays a script of input and checks against the frame loop.
    /// </summary>
    public class Host
    {
        /// <summary>
        /// Receives everything the host reports: scene and quit markers, echoed commands, errors
        /// and Show output.
        /// </summary>
        readonly TextWriter output;
        public GameAssets assets;
        /// <summary>
        /// Set only by OnQuit. Once true, RunScript stops at the next non-blank line.
        /// </summary>
        public bool hasQuit;

        public Host(TextWriter output)
        {
            this.output = output;
        }

        /// <summary>Boots the persistent managers with the assets and opens the main menu.</summary>
        public void Boot(string assetsPath = null)
        {
            // A null path falls back to DefaultPath. A load failure throws here, before any
            // subscription is made.
            assets = GameAssets.Load(assetsPath ?? GameAssets.DefaultPath);
            Application.quitting += OnQuit;
            // Subscribing before the first Load means the main menu is built through OnSceneLoaded
            // like every later scene.
            SceneManager.sceneLoaded += OnSceneLoaded;

            SceneBuilder builder = new SceneBuilder(true);
            GameObject gameManager = builder.Make("GameManager", (Transform)null, typeof(RIPGameManager));
            DataManager dataManager = builder.Add<DataManager>(builder.Make("DataManager", (Transform)null));
            dataManager.playerData = assets.playerData;
            dataManager.stages = assets.stages;
            dataManager.achievements = assets.achievements;
            dataManager.talents = assets.talents;
            dataManager.memos = assets.memos;
            builder.Make("InputManager", (Transform)null, typeof(RIPInputManager));
            builder.Make("CutSceneManager", (Transform)null, typeof(RIPCutSceneManager));
            PrefabLibrary library = builder.Add<PrefabLibrary>(builder.Make("PrefabLibrary", (Transform)null));
            library.bloodSplats = new List<GameObject>();
            // Creates three prefabs, BloodSplat0 to BloodSplat2, all listed in the library.
            for (int i = 0; i < 3; i++)
            {
                GameObject splat = builder.Prefab("BloodSplat" + i, typeof(SpriteRenderer));
                library.bloodSplats.Add(splat);
            }
            // Activate runs only after every manager field above is assigned.
            builder.Activate();
            Load("SceneMainMenu");
        }

        public void Shutdown()
        {
            Application.quitting -= OnQuit;
            SceneManager.sceneLoaded -= OnSceneLoaded;
        }

        void OnQuit()
        {
            hasQuit = true;
            output.WriteLine("[quit]");
        }

        void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            output.WriteLine("[scene] " + scene.name);
            // The host itself is passed in, so scene builders can reach its assets.
            Scenes.Build(scene.name, this);
        }

        /// <summary>Opens a scene as the engine does: at the end of the frame.</summary>
        public void Load(string sceneName)
        {
            SceneManager.LoadScene(sceneName);
            // LoadScene completes on a later frame, so stepping once lets the scene open and get
            // built before Load returns.
            EngineLoop.Step();
        }

        public void RunScript(string script)
        {
            // For each line, text after '#' is dropped, the rest is trimmed, and blank lines are
            // skipped; for example "press Jump  # go" runs as "press Jump". The quit check comes
            // after the blank skip, so only a real command is refused.
            foreach (string raw in script.Split('\n'))
            {
                string line = raw;
                int comment = line.IndexOf('#');
                if (comment >= 0)
                {
                    line = line.Substring(0, comment);
                }
                line = line.Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                if (hasQuit)
                {
                    break;
                }
                output.WriteLine("> " + line);
                try
                {
                    // Spaces and tabs both separate words and empty entries are dropped, so "send
                    // door\tOpen 3" becomes send, door, Open, 3. A failing command is printed as
                    // an error and the script continues.
                    Run(line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
                }
                catch (Exception e)
                {
                    output.WriteLine("error: " + e.Message);
                }
            }
        }

        public void Run(string[] words)
        {
            string command = words[0];
            // A command with no argument passes null on as its argument.
            string arg = words.Length > 1 ? words[1] : null;
            switch (command)
            {
                // Pressing takes two frames, down then up, so code that reads either edge sees it.
                // Hold and release split these two halves.
                case "press":
                    CrossPlatformInputManager.SetButtonDown(arg);
                    EngineLoop.Step();
                    CrossPlatformInputManager.SetButtonUp(arg);
                    EngineLoop.Step();
                    break;
                case "hold":
                    CrossPlatformInputManager.SetButtonDown(arg);
                    EngineLoop.Step();
                    break;
                case "release":
                    CrossPlatformInputManager.SetButtonUp(arg);
                    EngineLoop.Step();
                    break;
                case "axis":
                    // No step is taken here; the axis value is seen on the next command that
                    // steps. A missing value word throws, which RunScript reports as an error.
                    CrossPlatformInputManager.SetAxis(arg, float.Parse(words[2], CultureInfo.InvariantCulture));
                    break;
                case "wait":
                    EngineLoop.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                    break;
                case "touch":
                    // Imitates a physics contact by handing the player's collider to the object's
                    // trigger handlers. DontRequireReceiver keeps objects without a handler
                    // silent.
                    Find(arg).SendMessage("OnTriggerEnter2D", PlayerCollider(), SendMessageOptions.DontRequireReceiver);
                    EngineLoop.Step();
                    break;
                case "leave":
                    Find(arg).SendMessage("OnTriggerExit2D", PlayerCollider(), SendMessageOptions.DontRequireReceiver);
                    EngineLoop.Step();
                    break;
                case "send":
                    // The words from the fourth onward are rejoined with single spaces, so "send
                    // sign Say hi  there" passes "hi there".
                    Send(Find(arg), words[2], words.Length > 3 ? string.Join(" ", words, 3, words.Length - 3) : null);
                    EngineLoop.Step();
                    break;
                case "load":
                    Load(arg);
                    break;
                case "show":
                    output.Write(Show());
                    break;
                default:
                    throw new ArgumentException("unknown command " + command);
            }
        }

        /// <summary>The active object so named, or at that path ("a/b"); the scene's before the kept ones.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject root in Roots())
            {
                GameObject found = Find(root.transform, name);
                if (found != null)
                {
                    return found;
                }
            }
            throw new ArgumentException("no active object " + name);
        }

        /// <summary>
        /// Depth-first and pre-order: a parent is tested before its children, and an inactive
        /// object hides its whole subtree. A name matches the object's own name or a slash-bounded
        /// suffix of its path. The leading "/" stops "a/b" from matching "root/xa/b", because
        /// "/root/xa/b" does not end with "/a/b".
        /// </summary>
        static GameObject Find(Transform t, string name)
        {
            if (!t.gameObject.activeInHierarchy)
            {
                return null;
            }
            if (t.name == name || ("/" + Path(t)).EndsWith("/" + name))
            {
                return t.gameObject;
            }
            for (int i = 0; i < t.childCount; i++)
            {
                GameObject found = Find(t.GetChild(i), name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        static List<GameObject> Roots()
        {
            // Returns a new list, so callers can change it without touching the scene.
            List<GameObject> roots = new List<GameObject>(SceneManager.GetActiveScene().GetRootGameObjects());
            return roots;
        }

        static string Path(Transform t)
        {
            // Builds the path from the top root down, for example "Ending/stamp/text".
            return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
        }

        /// <summary>What physics reports as the other side of a contact: the player's collider.</summary>
        static Collider2D PlayerCollider()
        {
            // FindGameObjectWithTag returns only active objects. If the player has no Collider2D,
            // the result is null.
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            if (player == null)
            {
                throw new InvalidOperationException("no player in this scene");
            }
            return player.GetComponent<Collider2D>();
        }

        /// <summary>SendMessage with the argument turned into the receiving method's parameter type.</summary>
        static void Send(GameObject target, string method, string arg)
        {
            // With no argument, the message is sent to the method without parameters.
            if (arg == null)
            {
                target.SendMessage(method);
                return;
            }
            if (method == "StartCoroutine")
            {
                // A scene event starting a script's coroutine by name, which SendMessage cannot reach.
                foreach (MonoBehaviour behaviour in target.GetComponents<MonoBehaviour>())
                {
                    // Picks the first component whose type has an instance method with that name,
                    // including inherited public ones. If none is found, control falls through to
                    // the general send below.
                    if (behaviour.GetType().GetMethod(arg, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null)
                    {
                        behaviour.StartCoroutine(arg);
                        return;
                    }
                }
            }
            foreach (MonoBehaviour behaviour in target.GetComponents<MonoBehaviour>())
            {
                // Walks each component's type chain with DeclaredOnly, which also finds private
                // methods declared on base types. The first one-parameter method with that name
                // sets the conversion type.
                for (Type type = behaviour.GetType(); type != null; type = type.BaseType)
                {
                    MethodInfo info = Array.Find(type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), m => m.Name == method && m.GetParameters().Length == 1);
                    if (info != null && info.GetParameters().Length == 1)
                    {
                        Type parameter = info.GetParameters()[0].ParameterType;
                        // Converts the text to the found parameter type, so "3" becomes an int 3
                        // and "0.5" a float 0.5 regardless of culture. SendMessage still reaches
                        // every component of the target with that value.
                        target.SendMessage(method, Convert.ChangeType(arg, parameter, CultureInfo.InvariantCulture));
                        return;
                    }
                }
            }
            // When no one-parameter method is found, the argument goes out unchanged as a string.
            target.SendMessage(method, arg);
        }

        /// <summary>Scaled to nothing, as the screens hide their titles and panels.</summary>
        static bool IsScaledAway(Transform t)
        {
            // Checks the object and every ancestor up to the root. A zero x or y scale anywhere in
            // the chain, such as a parent at (0, 1, 1), counts as hidden.
            for (; t != null; t = t.parent)
            {
                if (t.localScale.x == 0 || t.localScale.y == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>The active scene and the text of every active TextMesh, with its object path.</summary>
        public static string Show()
        {
            StringBuilder text = new StringBuilder();
            text.AppendLine("scene " + SceneManager.GetActiveScene().name);
            // FindObjectsOfType returns only active objects, in an order that does not follow the
            // hierarchy.
            foreach (TextMesh mesh in UnityEngine.Object.FindObjectsOfType<TextMesh>())
            {
                if (!string.IsNullOrEmpty(mesh.text) && !IsScaledAway(mesh.transform))
                {
                    // Newlines are escaped so each text stays on one output line, for example
                    // "Stage\\nreport".
                    text.AppendLine("  " + Path(mesh.transform) + ": " + mesh.text.Replace("\n", "\\n"));
                }
            }
            return text.ToString();
        }
    }
}
