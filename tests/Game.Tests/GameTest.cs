/*
 * Base class for the game tests. The constructor resets the engine loop, the input and the
 * Globals, points the save folder at a fresh temp directory, captures Console output and boots a
 * Host; Dispose undoes this. All of this state is static and shared, so the assembly turns off
 * parallel test runs.
 */
using System;
using System.IO;
using Example;
using UnityEngine;
using UnitySampleAssets.CrossPlatformInput;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Each test starts from a clean engine, the Globals defaults and its own save folder, boots the
    /// game as the example does and reads what it prints.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly StringWriter output = new StringWriter();
        protected readonly Host host;
        protected readonly string dataPath;
        /// <summary>
        /// The real console, restored in Dispose.
        /// </summary>
        readonly TextWriter console = Console.Out;

        protected GameTest()
        {
            EngineLoop.Reset();
            CrossPlatformInputManager.Reset();
            Globals.isFirstTimeMainMenu = true;
            Globals.nextSceneName = null;
            Globals.numDeath = 0;
            Globals.gameTimer = 0;
            Globals.levelTimer = 0;
            Globals.currentStageIndex = 0;
            Globals.currentLevelIndex = 0;
            Globals.isStageStartedAtBeginning = false;
            Globals.lastMementoObtained = null;
            dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dataPath);
            // Set before Boot, so the booted game already sees this test's folder.
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
            // Redirected before the Host is built, so anything the game writes to Console also
            // lands in output.
            Console.SetOut(output);
            host = new Host(output);
            host.Boot();
        }

        /// <summary>Runs script lines and returns what they printed.</summary>
        protected string Run(string script)
        {
            // Recording the current length first means only this script's output is returned, not
            // text from earlier runs.
            int start = output.GetStringBuilder().Length;
            host.RunScript(script);
            return output.ToString().Substring(start);
        }

        protected static DataManager Data
        {
            get { return DataManager.Instance; }
        }

        protected static T Find<T>(string name) where T : Component
        {
            return Host.Find(name).GetComponent<T>();
        }

        public void Dispose()
        {
            host.Shutdown();
            Console.SetOut(console);
            EngineLoop.Reset();
            // An IOException while deleting the folder is ignored, so cleanup never fails a test.
            try
            {
                Directory.Delete(dataPath, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
