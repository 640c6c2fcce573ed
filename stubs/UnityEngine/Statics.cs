// Stand-in for the Unity engine's static services: Time, Mathf, Random, Debug, Input, Application, Screen, QualitySettings, Gizmos (plain, for running the scripts without Unity).
using System;
using System.IO;
using System.Collections.Generic;

namespace UnityEngine
{
    // Frames last 0.02 s of unscaled time (EngineLoop); scaled time runs at timeScale.
    public static class Time
    {
        internal static double timeD;
        internal static double unscaledTimeD;
        internal static double fixedTimeD;
        internal static long fixedStepCount;
        internal static double frameDelta;
        internal static bool inFixedStep;
        static int _frameCount;
        static float _timeScale = 1f;
        const float FixedStep = 0.02f;

        public static float time { get { return (float)(inFixedStep ? fixedTimeD : timeD); } }
        public static float deltaTime { get { return inFixedStep ? FixedStep : (float)frameDelta; } }
        public static float unscaledDeltaTime { get { return EngineLoop.FrameTime; } }
        public static int frameCount { get { return _frameCount; } internal set { _frameCount = value; } }

        public static float fixedDeltaTime
        {
            // The step is fixed at 0.02 s and has no setter. In Unity, Time.fixedDeltaTime can be
            // set.
            get { return FixedStep; }
        }

        public static float timeScale
        {
            get { return _timeScale; }
            set
            {
                if (value < 0f) throw new ArgumentException("Time.timeScale is out of range. Needs to be between 0 and 100.");
                _timeScale = value;
            }
        }

        internal static void Reset()
        {
            timeD = unscaledTimeD = fixedTimeD = 0.0;
            fixedStepCount = 0;
            frameDelta = 0.0;
            inFixedStep = false;
            _frameCount = 0;
            _timeScale = 1f;
        }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Rad2Deg = 180f / PI;
        public static readonly float Epsilon = float.Epsilon;

        public static float Abs(float f) { return Math.Abs(f); }
        public static int Abs(int value) { return Math.Abs(value); }
        public static float Min(float a, float b) { return a < b ? a : b; }
        public static int Min(int a, int b) { return a < b ? a : b; }
        public static float Max(float a, float b) { return a > b ? a : b; }
        public static int Max(int a, int b) { return a > b ? a : b; }
        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
        public static int RoundToInt(float f) { return (int)Math.Round(f); }

        public static float Clamp(float value, float min, float max)
        {
            if (value < min) value = min;
            else if (value > max) value = max;
            return value;
        }

        public static int Clamp(int value, int min, int max)
        {
            if (value < min) value = min;
            else if (value > max) value = max;
            return value;
        }

        public static float Clamp01(float value)
        {
            if (value < 0f) return 0f;
            if (value > 1f) return 1f;
            return value;
        }

        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

        public static float LerpAngle(float a, float b, float t)
        {
            float delta = Repeat(b - a, 360f);
            if (delta > 180f) delta -= 360f;
            return a + delta * Clamp01(t);
        }

        static float Repeat(float t, float length)
        {
            return Clamp(t - (float)Math.Floor(t / length) * length, 0f, length);
        }
    }

    // Seeded with a fixed value at start (and by EngineLoop.Reset), so runs repeat; InitState reseeds.
    public static class Random
    {
        internal const int DefaultSeed = 0;
        static System.Random rng = new System.Random(DefaultSeed);

        public static void InitState(int seed)
        {
            rng = new System.Random(seed);
        }

        // In [0, 1], both ends included.
        public static float value
        {
            get { return rng.Next(0, (1 << 24) + 1) / (float)(1 << 24); }
        }

        // min inclusive, max inclusive.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // min inclusive, max exclusive (min when they are equal).
        public static int Range(int min, int max)
        {
            if (max > min) return rng.Next(min, max);
            if (max < min) return rng.Next(max + 1, min + 1);
            return min;
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                while (true)
                {
                    Vector2 p = new Vector2(value * 2f - 1f, value * 2f - 1f);
                    if (p.sqrMagnitude <= 1f) return p;
                }
            }
        }
    }

    // Writes to the console (standard output); warnings and errors are prefixed.
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine(Text(message));
        }

        public static void LogWarning(object message)
        {
            Console.Out.WriteLine("Warning: " + Text(message));
        }

        public static void LogError(object message)
        {
            Console.Out.WriteLine("Error: " + Text(message));
        }

        // The exception and its stack of script frames (the engine's own calls left out).
        public static void LogException(Exception exception)
        {
            List<string> lines = new List<string>();
            foreach (string line in exception.ToString().Split('\n'))
            {
                string l = line.TrimEnd('\r');
                if (l.Contains(" System.Reflection.") || l.Contains(" InvokeStub_") || l.Contains(" UnityEngine.EngineLoop.")
                    || l.Contains(" UnityEngine.Coroutine.")) continue;
                lines.Add(l);
            }
            Console.Out.WriteLine("Exception: " + string.Join(Environment.NewLine, lines));
        }

        static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }

    // No keys are pressed and no joystick is connected.
    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static string[] GetJoystickNames() { return new string[0]; }
    }

    public enum KeyCode
    {
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276
    }

    public static class Application
    {
        // Raised by Quit().
        public static event Action quitting;

        // $GAME_DATA_PATH, else ~/.local/share/rip-game; created when missing.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                    if (string.IsNullOrEmpty(home)) home = Path.GetTempPath();
                    path = Path.Combine(home, ".local", "share", "rip-game");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// This only raises quitting, logging any exception a handler throws, and the program keeps
        /// running. In Unity, Quit ends the player.
        /// </summary>
        public static void Quit()
        {
            Action handlers = quitting;
            if (handlers == null) return;
            foreach (Action handler in handlers.GetInvocationList())
            {
                try
                {
                    handler();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal static void Reset()
        {
            quitting = null;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// This is only a stored flag, so setting it changes no display. In Unity it switches the
        /// screen mode.
        /// </summary>
        public static bool fullScreen { get; set; } = true;

        internal static void Reset()
        {
            fullScreen = true;
        }
    }

    public static class QualitySettings
    {
        /// <summary>
        /// This is only a stored value, so setting it changes no frame pacing. In Unity it sets how
        /// many vertical syncs to wait between frames.
        /// </summary>
        public static int vSyncCount { get; set; } = 1;

        internal static void Reset()
        {
            vSyncCount = 1;
        }
    }

    // Draws nothing.
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
