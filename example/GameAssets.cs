/*
 * Reads one JSON file into ScriptableObject instances and gathers them into the lists that the
 * data manager receives. The five item groups are read first by Items, each into a dictionary
 * keyed by id. Stages and their levels are read last and look up their achievement, obstacle and
 * memento ids in those dictionaries, so an id that is not defined in its group throws
 * KeyNotFoundException. No art is loaded: every icon, image and snapshot is a Placeholder sprite
 * named after its owner.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The engine's asset loading: reads src/data/assets.json into the game's ScriptableObjects, the
    /// data that Unity's inspector gives DataManager.
    /// </summary>
    public class GameAssets
    {
        public PlayerData playerData;
        public List<StageData> stages = new List<StageData>();
        public List<AchievementData> achievements = new List<AchievementData>();
        public List<TalentData> talents = new List<TalentData>();
        public List<MemoData> memos = new List<MemoData>();

        public static string DefaultPath
        {
            // Resolves to data/assets.json under the application's base directory.
            get { return Path.Combine(AppContext.BaseDirectory, "data", "assets.json"); }
        }

        public static GameAssets Load(string path)
        {
            // The using block disposes the JsonDocument once loading ends. Every value is read out
            // as a string or int before that happens.
            using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(path)))
            {
                JsonElement root = document.RootElement;
                GameAssets assets = new GameAssets();
                // The player data is a fresh default instance; nothing in the file is read into
                // it.
                assets.playerData = ScriptableObject.CreateInstance<PlayerData>();
                // Obstacles need one extra step: their "kind" string is parsed to the enum by
                // member name. An unknown name throws ArgumentException, which aborts the whole
                // load.
                Dictionary<string, ObstacleData> obstacles = Items<ObstacleData>(root, "obstacles", (data, e) =>
                    data.kind = (ObstacleData.Kind)Enum.Parse(typeof(ObstacleData.Kind), e.GetProperty("kind").GetString()));
                // Mementos and achievements stay in dictionaries because levels and stages look
                // them up by id. Talents and memos only need their values.
                Dictionary<string, MementoData> mementos = Items<MementoData>(root, "mementos", null);
                Dictionary<string, AchievementData> achievements = Items<AchievementData>(root, "achievements", null);
                assets.achievements.AddRange(achievements.Values);
                assets.talents.AddRange(Items<TalentData>(root, "talents", null).Values);
                assets.memos.AddRange(Items<MemoData>(root, "memos", null).Values);

                foreach (JsonElement s in root.GetProperty("stages").EnumerateArray())
                {
                    StageData stage = ScriptableObject.CreateInstance<StageData>();
                    stage.id = s.GetProperty("id").GetString();
                    stage.name = s.GetProperty("name").GetString();
                    stage.location = s.GetProperty("location").GetString();
                    // GetInt32 throws if the JSON value is not an integer that fits in an int.
                    stage.timeHours = s.GetProperty("timeHours").GetInt32();
                    stage.timeMinutes = s.GetProperty("timeMinutes").GetInt32();
                    stage.description = s.GetProperty("description").GetString();
                    stage.levels = new List<LevelData>();
                    stage.achievements = new List<AchievementData>();
                    foreach (JsonElement a in s.GetProperty("achievements").EnumerateArray())
                    {
                        // A stage holds the same AchievementData object as the global list, so
                        // several stages can share one instance.
                        stage.achievements.Add(achievements[a.GetString()]);
                    }
                    foreach (JsonElement l in s.GetProperty("levels").EnumerateArray())
                    {
                        LevelData level = ScriptableObject.CreateInstance<LevelData>();
                        level.id = l.GetProperty("id").GetString();
                        level.sceneName = l.GetProperty("sceneName").GetString();
                        level.name = l.GetProperty("name").GetString();
                        level.location = l.GetProperty("location").GetString();
                        level.timeHours = l.GetProperty("timeHours").GetInt32();
                        level.timeMinutes = l.GetProperty("timeMinutes").GetInt32();
                        level.description = l.GetProperty("description").GetString();
                        // For a level with id "1a", the snapshot sprite is named "1a_snapshot".
                        level.snapshot = Placeholder(level.id + "_snapshot");
                        foreach (JsonElement o in l.GetProperty("obstacles").EnumerateArray())
                        {
                            level.obstacles.Add(obstacles[o.GetString()]);
                        }
                        foreach (JsonElement m in l.GetProperty("mementos").EnumerateArray())
                        {
                            level.mementos.Add(mementos[m.GetString()]);
                        }
                        stage.levels.Add(level);
                    }
                    assets.stages.Add(stage);
                }
                return assets;
            }
        }

        /// <summary>
        /// Creates one T for each element of the named array. It fills id, Unity name, display
        /// name, description and icon, sets an "image" field when T has one, then runs the optional
        /// extra step for type-specific fields. A repeated id makes Dictionary.Add throw
        /// ArgumentException, and a missing property makes GetProperty throw KeyNotFoundException.
        /// </summary>
        static Dictionary<string, T> Items<T>(JsonElement root, string group, Action<T, JsonElement> extra) where T : ItemData
        {
            Dictionary<string, T> items = new Dictionary<string, T>();
            foreach (JsonElement e in root.GetProperty(group).EnumerateArray())
            {
                T item = ScriptableObject.CreateInstance<T>();
                item.id = e.GetProperty("id").GetString();
                ((UnityEngine.Object)item).name = item.id; // the asset's file name
                item.name = e.GetProperty("name").GetString();
                item.description = e.GetProperty("description").GetString();
                item.icon = Placeholder(item.id + "_icon");
                // GetField with no binding flags finds only a public field named "image". Types
                // without one skip this step.
                System.Reflection.FieldInfo image = typeof(T).GetField("image");
                if (image != null)
                {
                    image.SetValue(item, Placeholder(item.id + "_image"));
                }
                if (extra != null)
                {
                    extra(item, e);
                }
                items.Add(item.id, item);
            }
            return items;
        }

        /// <summary>Missing art: a blank sprite that carries only its name.</summary>
        public static Sprite Placeholder(string name)
        {
            // Only the name is set, for example "pipe_icon" for an item with id "pipe".
            Sprite sprite = new Sprite();
            sprite.name = name;
            return sprite;
        }
    }
}
