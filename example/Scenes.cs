using System;
using System.Collections.Generic;
using MoreMountains.CorgiEngine;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace Example
{
    /// <summary>
    /// The game's scenes, built in code when the engine loads them: each scene's objects with the
    /// game's components, and the lists and named children that the scripts look up.
    /// </summary>
    public static class Scenes
    {
        public static void Build(string name, Host host)
        {
            SceneBuilder b = new SceneBuilder();
            b.host = host;
            switch (name)
            {
                case "SceneMainMenu":
                    MainMenu(b);
                    break;
                case "SceneMap":
                    Map(b, host);
                    break;
                case "SceneLoading":
                    Loading(b);
                    break;
                case "SceneLoadingLevel":
                    LoadingLevel(b, host);
                    break;
                case "SceneEnding":
                    Ending(b);
                    break;
                case "SceneLift":
                    b.Make("SceneLift", (Transform)null, typeof(SceneLift));
                    break;
                case "ScenePreLevel":
                    b.Make("PreLevel", (Transform)null);
                    break;
                default:
                    LevelData level = FindLevel(host, name);
                    if (level == null)
                    {
                        throw new ArgumentException("no scene " + name);
                    }
                    Levels.Build(b, host, level);
                    break;
            }
            b.Activate();
        }

        static LevelData FindLevel(Host host, string sceneName)
        {
            foreach (StageData stage in host.assets.stages)
            {
                foreach (LevelData level in stage.levels)
                {
                    if (level.sceneName == sceneName)
                    {
                        return level;
                    }
                }
            }
            return null;
        }

        static void MainMenu(SceneBuilder b)
        {
            GameObject root = b.Make("MainMenu", (Transform)null);
            SceneMainMenu menu = b.Add<SceneMainMenu>(root);
            menu.menuSelector = Menu(b, root, "menuSelector", "Continue", "New Game", "Options", "Exit");
            GameObject options = b.Make("screenOptions", root);
            menu.screenOptions = b.Add<ScreenOptions>(options);
            ScreenOptionsPanelSettings settings = b.Add<ScreenOptionsPanelSettings>(b.Make("panelSettings", options));
            settings.name = "Settings";
            settings.fields = new List<GameObject> { Toggle(b, settings.gameObject, "Fullscreen"), Toggle(b, settings.gameObject, "VSync") };
            ScreenOptionsPanelControls controls = b.Add<ScreenOptionsPanelControls>(b.Make("panelControls", options));
            controls.name = "Controls";
            menu.screenOptions.panels = new List<RIPGUITabsPanel> { settings, controls };
            menu.popupInfo = Popup(b, root, "popupInfo", "A new story begins. Jump to start.");
            menu.popupInfoReset = Popup(b, root, "popupInfoReset", "Your progress will be reset. Jump to go on, Exit to cancel.");
            menu.popupInfoDataError = Popup(b, root, "popupInfoDataError", "The save data cannot be read.");
            menu.popupConfirmExit = Popup(b, root, "popupConfirmExit", "Quit the game? Jump to quit, Exit to cancel.");
            // Authored hidden: the screens and popups that the menu opens.
            menu.screenOptions.gameObject.SetActive(false);
            menu.popupInfoDataError.SetActive(false);
            menu.popupConfirmExit.SetActive(false);
        }

        static GameObject Popup(SceneBuilder b, GameObject parent, string name, string text)
        {
            GameObject popup = b.Make(name, parent);
            b.Add<TextMesh>(b.Make("text", popup)).text = text;
            return popup;
        }

        static GameObject Toggle(SceneBuilder b, GameObject parent, string label)
        {
            GameObject field = b.Make("field" + label, parent);
            b.Add<TextMesh>(b.Make("label", field)).text = label;
            b.Add<TextMesh>(b.Make("enabled", field)).text = label + " on";
            b.Add<TextMesh>(b.Make("disabled", field)).text = label + " off";
            return field;
        }

        /// <summary>A vertical menu whose entries call the owner's Menu…Selected methods.</summary>
        public static MenuSelector Menu(SceneBuilder b, GameObject owner, string name, params string[] entries)
        {
            GameObject go = b.Make(name, owner);
            MenuSelector menu = b.Add<MenuSelector>(go);
            FillMenu(b, menu, entries);
            return menu;
        }

        /// <summary>Entries named after their label without spaces, top to bottom.</summary>
        static void FillMenu(SceneBuilder b, MenuSelector menu, params string[] entries)
        {
            for (int i = 0; i < entries.Length; i++)
            {
                GameObject entry = b.Make(entries[i].Replace(" ", string.Empty), menu.gameObject);
                entry.transform.localPosition = new Vector3(0, -i, 0);
                b.Add<TextMesh>(entry).text = entries[i];
                menu.menus.Add(entry);
            }
        }

        static void Map(SceneBuilder b, Host host)
        {
            LevelRig rig = Levels.Rig(b, host, typeof(LevelMap), null);
            GameObject map = b.Make("SceneMap", (Transform)null);
            SceneMap sceneMap = b.Add<SceneMap>(map);
            sceneMap.stages = new List<SceneMapStage>();
            for (int i = 0; i < host.assets.stages.Count; i++)
            {
                StageData data = host.assets.stages[i];
                GameObject go = b.Make("Stage" + i, map);
                go.transform.position = new Vector3(10 * i + 5, 2, 0);
                SceneMapStage stage = b.Add<SceneMapStage>(go);
                stage.stageData = data;
                stage.panel = b.Make("panel", go);
                stage.gui = b.Add<SceneMapStageGUI>(b.Make("gui", stage.panel));
                stage.title = b.Make("title", go);
                b.Add<TextMesh>(stage.title).text = data.name;
                GameObject sensor = b.Make("Stage" + i + "Sensor", go, typeof(SceneMapStageSensor), typeof(BoxCollider2D));
                sceneMap.stages.Add(stage);
            }
        }

        static void Loading(SceneBuilder b)
        {
            GameObject root = b.Make("Loading", (Transform)null);
            SceneLoading loading = b.Add<SceneLoading>(root);
            loading.imageLoadings = new List<GameObject> { b.Make("imageLoadingOffice", root), b.Make("imageLoadingMuseum", root) };
            loading.proTips = new List<string> { "Jump twice when you can.", "Checkpoints only count forward.", "Mementos need 1.5 seconds alive." };
        }

        static void LoadingLevel(SceneBuilder b, Host host)
        {
            GameObject root = b.Make("LoadingLevel", (Transform)null);
            SceneLoadingLevel loading = b.Add<SceneLoadingLevel>(root);
            loading.imageLoadings = new List<GameObject> { b.Make("imageLoadingOffice", root), b.Make("imageLoadingMuseum", root) };
            b.Add<TextMesh>(b.Make("textLoading", root)).text = "loading";
            loading.textLoading = root.transform.Find("textLoading").gameObject;
            loading.map = b.Add<MapLevels>(b.Make("map", root));
            FillMaps(b, loading.map, host, 1);
        }

        /// <summary>The stage maps: one node a level, plus extraNodes at the end of each.</summary>
        static void FillMaps(SceneBuilder b, MapLevels levels, Host host, int extraNodes)
        {
            GameObject go = levels.gameObject;
            levels.maps = new List<MapLevel>();
            for (int s = 0; s < host.assets.stages.Count; s++)
            {
                GameObject mapGo = b.Make("map" + s, go);
                MapLevel map = b.Add<MapLevel>(mapGo);
                levels.maps.Add(map);
                int count = host.assets.stages[s].levels.Count + extraNodes;
                for (int i = 0; i < count; i++)
                {
                    GameObject nodeGo = b.Make("node" + i, mapGo);
                    nodeGo.transform.localPosition = new Vector3(i * 2, (i % 2) * 1, 0);
                    MapLevelLevel node = b.Add<MapLevelLevel>(nodeGo);
                    node.path = new List<Transform>();
                    for (int j = 0; j < 2; j++)
                    {
                        GameObject point = b.Make("path" + j, nodeGo);
                        point.transform.localPosition = new Vector3(j, 0, 0);
                        node.path.Add(point.transform);
                    }
                    map.levels.Add(node);
                }
            }
        }

        static void Ending(SceneBuilder b)
        {
            GameObject root = b.Make("Ending", (Transform)null);
            SceneEnding ending = b.Add<SceneEnding>(root);
            ending.snapshots = new List<SpriteRenderer>();
            for (int i = 0; i < 4; i++)
            {
                ending.snapshots.Add(b.Add<SpriteRenderer>(b.Make("snapshot" + i, root)));
            }
        }

        /// <summary>
        /// Lists and named children that the scripts look up, for components the generic filler made.
        /// </summary>
        public static void Complete(SceneBuilder b, Component component)
        {
            GameObject go = component.gameObject;
            if (component is Dialogue)
            {
                Dialogue dialogue = (Dialogue)component;
                if (dialogue.dialogues == null || dialogue.dialogues.Count == 0)
                {
                    dialogue.isSkippable = true;
                    dialogue.dialogues = new List<DialogueItem>();
                    for (int i = 0; i < 2; i++)
                    {
                        DialogueItem item = new DialogueItem();
                        item.text = ParentName(go) + " line " + (i + 1);
                        item.direction = i % 2 == 0 ? Dialogue.Direction.Left : Dialogue.Direction.Right;
                        dialogue.dialogues.Add(item);
                    }
                    dialogue.wrapTextLength = 30;
                }
            }
            else if (component is ScreenDataListMenu)
            {
                ScreenDataListMenu list = (ScreenDataListMenu)component;
                if (list.menuItems == null || list.menuItems.Count == 0)
                {
                    list.menuItems = new List<ScreenDataListMenuItem>();
                    for (int i = 0; i < 5; i++)
                    {
                        list.menuItems.Add(b.Add<ScreenDataListMenuItem>(b.Make("row" + i, go)));
                    }
                }
            }
            else if (component is ScreenDataPanelStats)
            {
                ScreenDataPanelStats stats = (ScreenDataPanelStats)component;
                if (stats.talents == null || stats.talents.Count == 0)
                {
                    stats.talents = new List<GameObject>();
                    for (int i = 0; i < 3; i++)
                    {
                        GameObject slot = b.Make("talent" + i, go);
                        b.Add<SpriteRenderer>(b.Make("icon", slot));
                        b.Add<TextMesh>(b.Make("text", slot));
                        stats.talents.Add(slot);
                    }
                }
            }
            else if (component is ScreenData)
            {
                ScreenData data = (ScreenData)component;
                if (data.panels == null || data.panels.Count == 0)
                {
                    data.panels = new List<RIPGUITabsPanel>
                    {
                        Panel<ScreenDataPanelStats>(b, go, "Stats"),
                        Panel<ScreenDataPanelMemento>(b, go, "Mementos"),
                        Panel<ScreenDataPanelMemo>(b, go, "Memos"),
                        Panel<ScreenDataPanelObstacles>(b, go, "Obstacles"),
                        Panel<ScreenDataPanelAchievements>(b, go, "Achievements"),
                    };
                }
            }
            else if (component is ScreenGrowl)
            {
                foreach (string container in new string[] { "containerGrowlLevel", "containerGrowlMemento", "containerGrowlMemo" })
                {
                    if (go.transform.Find(container) == null)
                    {
                        b.Make(container, go);
                    }
                }
            }
            else if (component is ScreenSelectLevel)
            {
                ScreenSelectLevel select = (ScreenSelectLevel)component;
                if (select.note.memento.transform.Find("icon") == null)
                {
                    b.Add<SpriteRenderer>(b.Make("icon", select.note.memento));
                }
            }
            else if (component is MapLevels)
            {
                MapLevels levels = (MapLevels)component;
                if (levels.maps == null || levels.maps.Count == 0)
                {
                    FillMaps(b, levels, b.host, 0);
                }
            }
            else if (component is CharacterDialogue)
            {
                CharacterDialogue dialogue = (CharacterDialogue)component;
                b.Add<CharacterFollowingElement>(go);
                foreach (GameObject mark in new GameObject[] { dialogue.expressionConfusedPrefab, dialogue.expressionSwtPrefab, dialogue.expressionExclamationPrefab, dialogue.expressionSpeechlessPrefab })
                {
                    b.Add<AnimationOnce>(mark);
                }
            }
            else if (component is Obstacle && ((Obstacle)component).obstacleData == null && b.level != null)
            {
                // A level's own obstacle fields: the level's obstacle of that kind, else its first.
                Obstacle obstacle = (Obstacle)component;
                obstacle.obstacleData = b.level.obstacles[0];
                foreach (ObstacleData data in b.level.obstacles)
                {
                    if (Levels.KindType(data.kind) == component.GetType())
                    {
                        obstacle.obstacleData = data;
                    }
                }
            }
            else if (component is ObstaclePath && go.transform.childCount == 0)
            {
                for (int i = 0; i < 3; i++)
                {
                    b.Make("point" + i, go).transform.localPosition = new Vector3(i * 2, i % 2, 0);
                }
            }
            else if (component is ScreenPause)
            {
                MenuSelector menu = ((ScreenPause)component).menu;
                if (menu.menus.Count == 0)
                {
                    FillMenu(b, menu, "Resume", "Exit");
                }
            }
            else if (component is FallingObstacle)
            {
                if (go.transform.Find("fallen_object") == null)
                {
                    ((FallingObstacle)component).fallenObject = b.Make("fallen_object", go);
                }
            }
        }

        static string ParentName(GameObject go)
        {
            Transform parent = go.transform.parent;
            return parent == null ? go.name : parent.name;
        }

        static T Panel<T>(SceneBuilder b, GameObject parent, string name) where T : RIPGUITabsPanel
        {
            T panel = b.Add<T>(b.Make("panel" + name, parent));
            panel.name = name;
            return panel;
        }
    }
}
