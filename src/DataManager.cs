/*
 * Persistent singleton that owns the game's progress assets and moves them to and from disk. Awake
 * flattens the inspector's stage list into level, obstacle and memento lists. The query helpers,
 * ResetData, SaveData and LoadData all walk those lists, so Awake has to run before any of them.
 * SaveData writes one JSON object holding the player data plus one group per item type, each keyed
 * by item id. LoadData parses that object and copies back only the entries whose ids it finds.
 * Both directions use the same file name, with a _txt suffix when the text format is chosen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using MoreMountains.Tools;
using MoreMountains.CorgiEngine;
using Boomlagoon.JSON;

public class DataManager : PersistentSingleton<DataManager> {
	/// <summary>
	/// Shared player progress asset; numTotalDeaths and timePlayed below read and write straight
	/// through to it.
	/// </summary>
	public PlayerData playerData;

    [Header("Stages")]
    public List<StageData> stages;

    [Header("Achievements")]
    public List<AchievementData> achievements;

	[Header("Talents")]
	public List<TalentData> talents;

	[Header("Memos")]
	public List<MemoData> memos;

	/// <summary>
	/// Filled from stages in Awake, not from the inspector, in stage order and then level order, so
	/// a level's position here is its play order across the whole game.
	/// </summary>
	[HideInInspector] public List<LevelData>    levels;
    [HideInInspector] public List<ObstacleData> obstacles;
    [HideInInspector] public List<MementoData>  mementos;

    public string fileName = "rageinpeace_0.dat";

    /// <summary>
    /// Sets the file format for HasSaveData, LoadData and SaveData alike; when false, the path gets
    /// a _txt suffix and the JSON is written as a single text line.
    /// </summary>
    private bool isFileTypeBinary = true;

	protected override void Awake () {
        base.Awake();
        levels    = new List<LevelData>();
        obstacles = new List<ObstacleData>();
        mementos  = new List<MementoData>();
        for (int i = 0; i < stages.Count; i++) {
            StageData stageData = stages[i];
            for (int j = 0; j < stageData.levels.Count; j++) {
                LevelData levelData = stageData.levels[j];
                levels.Add(levelData);
                for (int k = 0; k < levelData.obstacles.Count; k++) {
                    // Several levels can reference the same obstacle asset, so it is added only
                    // once; IndexOf is a linear search over what has been collected so far.
                    if (obstacles.IndexOf(levelData.obstacles[k]) < 0) {
                        obstacles.Add(levelData.obstacles[k]);
                    }
                }
                for (int k = 0; k < levelData.mementos.Count; k++) {
                    // Mementos are not deduplicated, so one listed by two levels appears here
                    // twice, is counted twice by numMementosUnlocked and makes SaveData log a
                    // duplicated id.
                    mementos.Add(levelData.mementos[k]);
                }
            }
        }
		Debug.Log("DataManager Awake");
	}

    /// <summary>
    /// Clears progress in memory only; nothing is written until SaveData is called.
    /// </summary>
    public void ResetData () {
		Debug.Log("DataManager ResetData");
        foreach (StageData stageData in stages) {
            stageData.bestTime = 0;
        }
        foreach (MementoData mementoData in mementos) {
            mementoData.isUnlocked = false;
        }
        foreach (LevelData levelData in levels) {
            levelData.isBeaten = false;
        }
        foreach (ObstacleData obstacleData in obstacles) {
            obstacleData.isUnlocked = false;
        }
        foreach (AchievementData achievementData in achievements) {
            achievementData.isUnlocked = false;            
        }
		foreach (TalentData talentData in talents) {
			talentData.isUnlocked = false;            
		}
		foreach (MemoData memoData in memos) {
			memoData.isUnlocked = false;            
		}
        // These go through the properties below, so they reset the fields on playerData.
        numTotalDeaths = 0;
        timePlayed = 0;
		playerData.doneCutScenes = new List<string>();
    }

    /// <summary>
    /// The index overloads throw for an index outside the stages list.
    /// </summary>
    public List<MementoData> GetMementosAtStage(int stageIndex) {
        return GetMementosAtStage(stages[stageIndex]);
    }

    /// <summary>
    /// Mementos come back in level order; one referenced by two levels of the stage is listed
    /// twice.
    /// </summary>
    public List<MementoData> GetMementosAtStage(StageData stage) {
        List<MementoData> result = new List<MementoData>();
        for (int i = 0; i < stage.levels.Count; i++) {
            LevelData levelData = stage.levels[i];
            for (int j = 0; j < levelData.mementos.Count; j++) {
                result.Add(levelData.mementos[j]);
            }
        }
        return result;
    }

    public List<MementoData> GetUnlockedMementosAtStage(int stageIndex) {
        return GetUnlockedMementosAtStage(stages[stageIndex]);
    }

    public List<MementoData> GetUnlockedMementosAtStage(StageData stage) {
        List<MementoData> result = new List<MementoData>();
        for (int i = 0; i < stage.levels.Count; i++) {
            LevelData levelData = stage.levels[i];
            for (int j = 0; j < levelData.mementos.Count; j++) {
                if (levelData.mementos[j].isUnlocked) {
                    result.Add(levelData.mementos[j]);
                }
            }
        }
        return result;
    }

    public List<ObstacleData> GetObstaclesAtStage(int stageIndex) {
        return GetObstaclesAtStage(stages[stageIndex]);
    }

    /// <summary>
    /// Unlike the memento query, this skips obstacles already collected from an earlier level of
    /// the stage.
    /// </summary>
    public List<ObstacleData> GetObstaclesAtStage(StageData stage) {
        List<ObstacleData> result = new List<ObstacleData>();
        for (int i = 0; i < stage.levels.Count; i++) {
            LevelData levelData = stage.levels[i];
            for (int j = 0; j < levelData.obstacles.Count; j++) {
                if (result.IndexOf(levelData.obstacles[j]) < 0) {
                    result.Add(levelData.obstacles[j]);
                }
            }
        }
        return result;
    }

    public List<ObstacleData> GetUnlockedObstaclesAtStage(int stageIndex) {
        return GetUnlockedObstaclesAtStage(stages[stageIndex]);
    }

    public List<ObstacleData> GetUnlockedObstaclesAtStage(StageData stage) {
        List<ObstacleData> result = new List<ObstacleData>();
        for (int i = 0; i < stage.levels.Count; i++) {
            LevelData levelData = stage.levels[i];
            for (int j = 0; j < levelData.obstacles.Count; j++) {
                // The duplicate check runs before the unlock test, so each unlocked obstacle
                // appears once and locked ones never appear.
                if (result.IndexOf(levelData.obstacles[j]) < 0 && levelData.obstacles[j].isUnlocked) {
                    result.Add(levelData.obstacles[j]);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Returns the first stage whose level list holds this exact level, or null when no stage does.
    /// </summary>
    public StageData GetStage(LevelData levelData) {
        foreach (StageData stageData in stages) {
            if (stageData.levels.IndexOf(levelData) >= 0) {
                return stageData;
            }
        }
        return null;
    }

    public int GetStageMaxLevelIndex(int index) {
        return GetStageMaxLevelIndex(stages[index]);
    }
	
    /// <summary>
    /// Scans from the last level backwards and returns one past the furthest beaten level, ignoring
    /// gaps. With five levels where only 0 and 2 are beaten it returns 3; with none beaten it
    /// returns 0, and with all beaten it returns 5.
    /// </summary>
    public int GetStageMaxLevelIndex(StageData stage) {
        int levelCount = stage.levels.Count;
        for (int i = levelCount - 1; i >= 0; i--) {
            if (stage.levels[i].isBeaten) {
                return i + 1;
            }
        }
        return 0;
    }

	/// <summary>
	/// Linear search that returns the first achievement with this id, or null if none matches.
	/// </summary>
	public AchievementData GetAchievement(string id) {
		foreach (AchievementData data in achievements) {
			if (data.id.Equals(id)) {
				return data;
			}
		}
		return null;
	}

	public MemoData GetMemo(string id) {
		foreach (MemoData data in memos) {
			if (data.id.Equals(id)) {
				return data;
			}
		}
		return null;
	}

	public void Update() {
	}

    /// <summary>
    /// Checks the same path that LoadData reads and SaveData writes for the current format.
    /// </summary>
    public bool HasSaveData() {
        if (isFileTypeBinary) {
            return File.Exists(Application.persistentDataPath + "/" + fileName);
        } else {
            return File.Exists(Application.persistentDataPath + "/" + fileName + "_txt");
        }
    }

    /// <summary>
    /// Returns false when there is no save file, when it cannot be read or parsed, or when applying
    /// the data throws; the file is closed on every path.
    /// </summary>
    public bool LoadData() {
        Debug.Log("Load Data");
        bool hasSave = false;
        JSONObject save = null;
        if (isFileTypeBinary) {
            if (File.Exists(Application.persistentDataPath + "/" + fileName)) {
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                // Any type lookup that reaches this binder throws, so the Deserialize call fails
                // into the catch below and LoadData returns false.
                binaryFormatter.Binder = new StringOnlyBinder();
                FileStream fileStream = File.Open(Application.persistentDataPath + "/" + fileName, FileMode.Open);
                try {
                    // The file holds one serialized string; anything else fails this cast and is
                    // caught below.
                    String dataString  = (String)binaryFormatter.Deserialize(fileStream);
                    save = JSONObject.Parse(dataString);
                } catch (Exception) {
                    return false;
                } finally {
                    fileStream.Close();
                }
                // Reached only when reading and parsing did not throw, because the catch returns
                // early.
                hasSave = true;
            }
        } else {
            if (File.Exists(Application.persistentDataPath + "/" + fileName + "_txt")) {
                StreamReader streamReader = new StreamReader(Application.persistentDataPath + "/" + fileName + "_txt");
                // Only the first line is read, which matches the single WriteLine in SaveData.
                save = JSONObject.Parse(streamReader.ReadLine());
                streamReader.Close();
                hasSave = true;
            }
        }
        if (hasSave) {
            try {
                // Groups are applied one after another, so an exception part way through leaves
                // the earlier groups applied even though the method returns false.
                playerData.SetSaveDatum(save.GetObject("playerData"));
                JSONObject groupSave;
                groupSave = save.GetObject("mementos");
                if (groupSave != null) {
                    foreach (MementoData data in mementos) {
                        // Items with no entry in the save keep the values they hold now; a missing
                        // group is skipped the same way.
                        if (groupSave.ContainsKey(data.id)) {
                            data.SetSaveDatum(groupSave.GetObject(data.id));
                        }
                    }
                }
                groupSave = save.GetObject("obstacles");
                if (groupSave != null) {
                    foreach (ObstacleData data in obstacles) {
                        if (groupSave.ContainsKey(data.id)) {
                            data.SetSaveDatum(groupSave.GetObject(data.id));
                        }
                    }
                }
                groupSave = save.GetObject("levels");
                if (groupSave != null) {
                    foreach (LevelData data in levels) {
                        if (groupSave.ContainsKey(data.id)) {
                            data.SetSaveDatum(groupSave.GetObject(data.id));
                        }
                    }
                }
                groupSave = save.GetObject("achievements");
                if (groupSave != null) {
                    foreach (AchievementData data in achievements) {
                        if (groupSave.ContainsKey(data.id)) {
                            data.SetSaveDatum(groupSave.GetObject(data.id));
                        }
                    }
                }
                groupSave = save.GetObject("stages");
                if (groupSave != null) {
                    foreach (StageData data in stages) {
                        if (groupSave.ContainsKey(data.id)) {
                            data.SetSaveDatum(groupSave.GetObject(data.id));
                        }
                    }
                }
                groupSave = save.GetObject("talents");
                if (groupSave != null) {
                    foreach (TalentData data in talents) {
                        if (groupSave.ContainsKey(data.id)) {
                            data.SetSaveDatum(groupSave.GetObject(data.id));
                        }
                    }
                }
                groupSave = save.GetObject("memos");
                if (groupSave != null) {
                    foreach (MemoData data in memos) {
                        if (groupSave.ContainsKey(data.id)) {
                            data.SetSaveDatum(groupSave.GetObject(data.id));
                        }
                    }
                }
            } catch (Exception) {
                return false;
            }
        } else {
            // With no save file the method returns false without touching any data.
            return false;
        }
        return true;
    }

    public void SaveData () {
		Debug.Log("Save Data");
        JSONObject save = new JSONObject ();
        // Stored for reference only; LoadData does not read it back.
        save.Add("timestamp", DateTime.Now.ToString());

        JSONObject playerDataSave = playerData.GetDatum();

        save.Add("playerData", playerDataSave);

        JSONObject groupSave = new JSONObject();
        foreach (MementoData p in mementos) {
            JSONObject saveDatum = p.GetDatum();
            // When two items share an id, the first one's datum is kept and later ones are only
            // logged. On load, every item with that id then receives the first item's values.
            if (groupSave.ContainsKey(p.id)) {
                Debug.LogError("duplicated memento's id!");
            } else {
                groupSave.Add(p.id, saveDatum);
            }
        }
        save.Add("mementos", groupSave);

        groupSave = new JSONObject();
        foreach (ObstacleData p in obstacles) {
            JSONObject saveDatum = p.GetDatum();
            if (groupSave.ContainsKey(p.id)) {
                Debug.LogError("duplicated obstacle's id!");
            } else {
                groupSave.Add(p.id, saveDatum);
            }
        }
        save.Add("obstacles", groupSave);

        groupSave = new JSONObject();
        foreach (LevelData p in levels) {
            JSONObject saveDatum = p.GetDatum();
            if (groupSave.ContainsKey(p.id)) {
                Debug.LogError("duplicated level's id!");
            } else {
                groupSave.Add(p.id, saveDatum);
            }
        }
        save.Add("levels", groupSave);

        groupSave = new JSONObject();
        foreach (AchievementData p in achievements) {
            JSONObject saveDatum = p.GetDatum();
            if (groupSave.ContainsKey(p.id)) {
                Debug.LogError("duplicated achievement's id!");
            } else {
                groupSave.Add(p.id, saveDatum);
            }
        }
        save.Add("achievements", groupSave);

        groupSave = new JSONObject();
        foreach (StageData p in stages) {
            JSONObject saveDatum = p.GetDatum();
            if (groupSave.ContainsKey(p.id)) {
                Debug.LogError("duplicated stage's id!");
            } else {
                groupSave.Add(p.id, saveDatum);
            }
        }
        save.Add("stages", groupSave);

		groupSave = new JSONObject();
		foreach (TalentData p in talents) {
			JSONObject saveDatum = p.GetDatum();
			if (groupSave.ContainsKey(p.id)) {
				Debug.LogError("duplicated talent's id!");
			} else {
					groupSave.Add(p.id, saveDatum);
			}
		}
		save.Add("talents", groupSave);

		groupSave = new JSONObject();
		foreach (MemoData p in memos) {
			JSONObject saveDatum = p.GetDatum();
			if (groupSave.ContainsKey(p.id)) {
				Debug.LogError("duplicated memo's id!");
			} else {
				groupSave.Add(p.id, saveDatum);
			}
		}
		save.Add("memos", groupSave);

        Debug.Log(save.ToString());
        if (isFileTypeBinary) {
            // FileMode.Create truncates any existing save before the new string is written.
            FileStream fileStream = File.Open(Application.persistentDataPath + "/" + fileName, FileMode.Create);
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            // The JSON text is serialized as a single string, the only shape that LoadData's cast
            // accepts.
            binaryFormatter.Serialize(fileStream, save.ToString());
            fileStream.Close();
        } else {
            StreamWriter streamWriter = File.CreateText (Application.persistentDataPath + "/" + fileName + "_txt");
            streamWriter.WriteLine (save.ToString());
            streamWriter.Close ();
        }
    }

    // variables
    public float levelCompletion {
        // Finds the furthest beaten level in the flattened list and divides its position plus one
        // by a fixed total of 45. If that level is at index 8 the result is 9/45 = 0.2; with no
        // beaten level it is 0, and it goes above 1 only when a level past index 44 is beaten.
        get {
            int levelCount = levels.Count;
            int maxIndex = 0;
            for (int i = levelCount - 1; i >= 0; i--) {
                if (levels[i].isBeaten) {
                    maxIndex = i + 1;
                    break;
                }
            }
            int total = 45;
            return (float)maxIndex / total;
        }
    }

    public int numMementosUnlocked {
        // Counts unlocked entries in the flattened memento list, so a memento shared by two levels
        // counts twice.
        get {
            int result = 0;
            for (int i = 0; i < mementos.Count; i++) {
                if (mementos[i].isUnlocked)
                    result++;
            }
            return result;
        }
    }

    /// <summary>
    /// Forwards to playerData, so this value is saved and loaded with the player data rather than
    /// on its own.
    /// </summary>
    public int numTotalDeaths {
        get {
            return playerData.numTotalDeaths;
        }
        set {
            playerData.numTotalDeaths = value;
        }
    }

    public float timePlayed {
        get {
            return playerData.timePlayed;
        }
        set {
            playerData.timePlayed = value;
        }
    }

    /// <summary>
    /// Sets every achievement with a matching id, not just the first; an unknown id changes
    /// nothing, and nothing is persisted until SaveData runs.
    /// </summary>
    public void UnlockAchievement(string id) {
        for (int i = 0; i < achievements.Count; i++) {
            if (achievements[i].id.Equals(id)) {
                achievements[i].isUnlocked = true;
            }
        }
    }

	/// <summary>
	/// Same matching rule as UnlockAchievement, applied to talents.
	/// </summary>
	public void UnlockTalent (string id) {
		for (int i = 0; i < talents.Count; i++) {
			if (talents[i].id.Equals(id)) {
				talents[i].isUnlocked = true;
			}
		}
	}

	public void UnlockMemo (string id) {
		for (int i = 0; i < memos.Count; i++) {
			if (memos[i].id.Equals(id)) {
				memos[i].isUnlocked = true;
			}
		}
	}

    // the save file holds a single string; any other serialized type is refused
    private sealed class StringOnlyBinder : SerializationBinder {
        public override Type BindToType(string assemblyName, string typeName) {
            throw new SerializationException("Unexpected type in save data: " + typeName);
        }
    }
}
