using System;
using System.Collections.Generic;
using UnityEngine;

namespace Example
{
    /// <summary>The stage ending scene.</summary>
    public static partial class Scenes
    {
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
    }
}
