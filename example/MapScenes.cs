/*
 * Builds the stage map scene and the two loading scenes from the host's list of stages. Map reuses
 * the shared level rig from Levels, with LevelMap as the level type. It then adds the background
 * and one stage object for each stage data entry. LoadingLevel hands its map component to
 * FillMaps, which lays out one chain of nodes for each stage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Example
{
    /// <summary>The stage map and the two loading scenes.</summary>
    public static partial class Scenes
    {
        static void Map(SceneBuilder b, Host host)
        {
            // No LevelData is passed, so the map's level component gets a null levelData.
            LevelRig rig = Levels.Rig(b, host, typeof(LevelMap), null);
            MapBackground(b);
            GameObject map = b.Make("SceneMap", (Transform)null);
            SceneMap sceneMap = b.Add<SceneMap>(map);
            sceneMap.stages = new List<SceneMapStage>();
            for (int i = 0; i < host.assets.stages.Count; i++)
            {
                StageData data = host.assets.stages[i];
                GameObject go = b.Make("Stage" + i, map);
                // Stages sit 10 units apart, starting at x = 5 on y = 2: stage 0 is at 5 and stage
                // 2 at 25.
                go.transform.position = new Vector3(10 * i + 5, 2, 0);
                SceneMapStage stage = b.Add<SceneMapStage>(go);
                stage.stageData = data;
                stage.panel = b.Make("panel", go);
                // The GUI object hangs under the stage's panel, not directly under the stage
                // object.
                stage.gui = b.Add<SceneMapStageGUI>(b.Make("gui", stage.panel));
                stage.title = b.Make("title", go);
                b.Add<TextMesh>(stage.title).text = data.name;
                // The sensor's name carries the stage index, e.g. Stage1Sensor, and the sensor
                // sits inside its stage object.
                GameObject sensor = b.Make("Stage" + i + "Sensor", go, typeof(SceneMapStageSensor), typeof(BoxCollider2D));
                sceneMap.stages.Add(stage);
            }
        }

        static void Loading(SceneBuilder b)
        {
            GameObject root = b.Make("Loading", (Transform)null);
            SceneLoading loading = b.Add<SceneLoading>(root);
            loading.blocker = b.Make("blocker", root, typeof(SpriteRenderer));
            loading.imageLoadings = new List<GameObject> { b.Make("imageLoadingOffice", root), b.Make("imageLoadingMuseum", root) };
            loading.proTips = new List<string> { "Jump twice when you can.", "Checkpoints only count forward.", "Mementos need 1.5 seconds alive." };
        }

        static void LoadingLevel(SceneBuilder b, Host host)
        {
            GameObject root = b.Make("LoadingLevel", (Transform)null);
            SceneLoadingLevel loading = b.Add<SceneLoadingLevel>(root);
            loading.imageLoadings = new List<GameObject> { b.Make("imageLoadingOffice", root), b.Make("imageLoadingMuseum", root) };
            b.Add<TextMesh>(b.Make("textLoading", root)).text = "loading";
            // Transform.Find looks up, by name, the direct child made on the line above, so the
            // two names must stay in step.
            loading.textLoading = root.transform.Find("textLoading").gameObject;
            loading.map = b.Add<MapLevels>(b.Make("map", root));
            // One extra node for each stage map, so a stage with 4 levels gets 5 nodes.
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
                // For example, 3 levels with extraNodes 1 gives a count of 4, which makes nodes 0
                // to 3.
                int count = host.assets.stages[s].levels.Count + extraNodes;
                for (int i = 0; i < count; i++)
                {
                    GameObject nodeGo = b.Make("node" + i, mapGo);
                    // Nodes step 2 units to the right and alternate between y = 0 and y = 1: node
                    // 3 sits at (6, 1) and node 4 at (8, 0).
                    nodeGo.transform.localPosition = new Vector3(i * 2, (i % 2) * 1, 0);
                    MapLevelLevel node = b.Add<MapLevelLevel>(nodeGo);
                    node.path = new List<Transform>();
                    // Each node owns a two-point path, at local x 0 and 1 relative to the node.
                    for (int j = 0; j < 2; j++)
                    {
                        GameObject point = b.Make("path" + j, nodeGo);
                        point.transform.localPosition = new Vector3(j, 0, 0);
                        node.path.Add(point.transform);
                    }
                    // Nodes are added in index order, so map.levels[i] is node i.
                    map.levels.Add(node);
                }
            }
        }
    }
}
