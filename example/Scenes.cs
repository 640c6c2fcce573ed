/*
 * Builds a scene in code from its name: fixed names go to their own builder methods, and any other
 * name is looked up as a level's scene name across the host's stages and built by Levels.Build. An
 * unknown name throws. One SceneBuilder carries the host and, for levels, the current level
 * through the build. Complete then fills in what the scripts look up on components made by the
 * generic filler, such as lists, rows, tab panels, containers and points. Most branches act only
 * when the list is empty or the child is missing, so a component that already has them keeps them.
 */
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
    public static partial class Scenes
    {
        public static void Build(string name, Host host)
        {
            SceneBuilder b = new SceneBuilder();
            // Set before any branch runs, so that Complete can reach the host through the builder
            // (as the MapLevels branch does).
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
                    Lift(b);
                    break;
                case "ScenePreLevel":
                    PreLevel(b);
                    break;
                default:
                    // Any name that is not one of the fixed scenes is taken as a level's scene
                    // name.
                    LevelData level = FindLevel(host, name);
                    if (level == null)
                    {
                        throw new ArgumentException("no scene " + name);
                    }
                    Levels.Build(b, host, level);
                    break;
            }
            // Runs once, after whichever branch built the scene; a name that matches nothing
            // throws first, so nothing is activated for it.
            b.Activate();
        }

        /// <summary>
        /// Searches stages in order and each stage's levels in order, and returns the first level
        /// whose scene name matches, or null when none does.
        /// </summary>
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

        /// <summary>
        /// Lists and named children that the scripts look up, for components the generic filler made.
        /// </summary>
        public static void Complete(SceneBuilder b, Component component)
        {
            GameObject go = component.gameObject;
            // This check stands apart from the else-if chain below, so an Obstacle can also get
            // its obstacle data further down.
            if (component is Obstacle && ((Obstacle)component).obstacleObject != null && ((Obstacle)component).obstacleObject.obstacle == null)
            {
                // Its harmful part belongs to it (else the filler gives that part an obstacle of its own).
                ((Obstacle)component).obstacleObject.obstacle = (Obstacle)component;
                Levels.BloodSplat(b, ((Obstacle)component).obstacleObject);
            }
            if (component is Dialogue)
            {
                Dialogue dialogue = (Dialogue)component;
                // A dialogue that already has lines keeps them; otherwise it gets two skippable
                // placeholder lines.
                if (dialogue.dialogues == null || dialogue.dialogues.Count == 0)
                {
                    dialogue.isSkippable = true;
                    dialogue.dialogues = new List<DialogueItem>();
                    for (int i = 0; i < 2; i++)
                    {
                        DialogueItem item = new DialogueItem();
                        item.text = ParentName(go) + " line " + (i + 1);
                        // Alternates sides: the first line (i = 0) is Left and the second is
                        // Right.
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
                        // Makes five rows, row0 to row4, as children of the list's own object.
                        ScreenDataListMenuItem row = b.Add<ScreenDataListMenuItem>(b.Make("row" + i, go));
                        // The achievements list shows every entry, the locked ones dimmed.
                        row.isRevealed = go.transform.parent.GetComponent<ScreenDataPanelAchievements>() != null;
                        list.menuItems.Add(row);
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
                        // Each of the three slots has an "icon" child with a SpriteRenderer and a
                        // "text" child with a TextMesh.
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
                    // The order of this list matches the tab indexes 0 to 4 that place the tabs
                    // from left to right.
                    data.panels = new List<RIPGUITabsPanel>
                    {
                        Panel<ScreenDataPanelStats>(b, go, "Stats", 0),
                        Panel<ScreenDataPanelMemento>(b, go, "Mementos", 1),
                        Panel<ScreenDataPanelMemo>(b, go, "Memos", 2),
                        Panel<ScreenDataPanelObstacles>(b, go, "Obstacles", 3),
                        Panel<ScreenDataPanelAchievements>(b, go, "Achievements", 4),
                    };
                }
            }
            else if (component is ScreenGrowl)
            {
                foreach (string container in new string[] { "containerGrowlLevel", "containerGrowlMemento", "containerGrowlMemo" })
                {
                    // Only missing containers are made, so running Complete again adds no
                    // duplicates.
                    if (go.transform.Find(container) == null)
                    {
                        b.Make(container, go);
                    }
                }
            }
            else if (component is ScreenSelectLevel)
            {
                ScreenSelectLevel select = (ScreenSelectLevel)component;
                // Adds the icon under the note's memento object only when that object has no child
                // named "icon".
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
                    // Maps are filled only when the list is empty, using the host that Build
                    // stored on the builder.
                    FillMaps(b, levels, b.host, 0);
                }
            }
            else if (component is CharacterDialogue)
            {
                CharacterDialogue dialogue = (CharacterDialogue)component;
                // The follower goes on the dialogue's own object, and each expression mark gets an
                // AnimationOnce.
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
                // Requires the level to have at least one obstacle. This value is the fallback
                // when no kind matches.
                obstacle.obstacleData = b.level.obstacles[0];
                foreach (ObstacleData data in b.level.obstacles)
                {
                    // The loop does not stop at a match, so when several entries have a kind that
                    // maps to this component's type, the last one wins.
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
                    // Used only when the path has no children; it makes three points at local
                    // (0,0), (2,1) and (4,0), a zigzag.
                    b.Make("point" + i, go).transform.localPosition = new Vector3(i * 2, i % 2, 0);
                }
            }
            else if (component is GrowlMemento)
            {
                Levels.GrowlMementoPanels(b, (GrowlMemento)component);
            }
            else if (component is ScreenPause)
            {
                MenuSelector menu = ((ScreenPause)component).menu;
                // Entries are added only to an empty pause menu, so entries that are already there
                // are kept.
                if (menu.menus.Count == 0)
                {
                    FillMenu(b, menu, "Resume", "Exit");
                }
            }
            else if (component is RIPGUIGame)
            {
                // The HUD's skip note, shown while a skippable cutscene plays.
                b.Add<TextMesh>(((RIPGUIGame)component).controlNoteSkip).text = "Select: skip";
            }
            else if (component is FootStepDesert && ((FootStepDesert)component).objects.Count == 0)
            {
                // The prints it shows one of.
                for (int i = 0; i < 2; i++)
                {
                    ((FootStepDesert)component).objects.Add(b.Make("print" + i, go, typeof(SpriteRenderer)));
                }
            }
            else if (component is FallingObstacle)
            {
                // The fallen_object field is set only when that child is made here; an existing
                // child is left as it is.
                if (go.transform.Find("fallen_object") == null)
                {
                    ((FallingObstacle)component).fallenObject = b.Make("fallen_object", go);
                }
            }
        }

        static string ParentName(GameObject go)
        {
            Transform parent = go.transform.parent;
            // A root object has no parent, so it gives its own name.
            return parent == null ? go.name : parent.name;
        }

        /// <summary>A tab page, with its labelled tab in the bar over the pages (the index-th from the left).</summary>
        static T Panel<T>(SceneBuilder b, GameObject parent, string name, int index) where T : RIPGUITabsPanel
        {
            // The page is a child of the parent object and is named "panel" plus the label, e.g.
            // "panelStats".
            T panel = b.Add<T>(b.Make("panel" + name, parent));
            panel.name = name;
            panel.tab = b.Make("tab" + name, parent);
            // The tabs are 1.8 apart at height 3: index 0 is at x -3.6, index 2 at 0 and index 4
            // at 3.6.
            panel.tab.transform.localPosition = new Vector3(-3.6f + 1.8f * index, 3, 0);
            // The tab's TextMesh is kept on the panel as tabText.
            panel.tabText = b.Add<TextMesh>(panel.tab);
            return panel;
        }
    }
}
