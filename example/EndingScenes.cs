/*
 * Builds the ending scene as one root object with the children it needs, and assigns each one to a
 * field of the SceneEnding component on that root. As a result, the scene script starts with its
 * snapshots, blocker, texts, stamps and badge template already in place.
 */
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
            // Creates exactly four snapshot renderers, snapshot0 to snapshot3. The list is created
            // just above because Add only appends to it.
            for (int i = 0; i < 4; i++)
            {
                ending.snapshots.Add(b.Add<SpriteRenderer>(b.Make("snapshot" + i, root)));
            }
            ending.blocker = b.Make("blocker", root, typeof(SpriteRenderer));
            ending.resultTitle = b.Make("resultTitle", root);
            b.Add<TextMesh>(ending.resultTitle).text = "Stage report";
            ending.controlNote = b.Make("controlNote", root);
            b.Add<TextMesh>(ending.controlNote).text = "Jump: approve   Exit: reject";
            ending.stampNewRecord = b.Make("stampNewRecord", root, typeof(SpriteRenderer));
            b.Add<TextMesh>(b.Make("text", ending.stampNewRecord)).text = "new record";

            // The stamp waits above the paper, turned toward its anchor, and comes down when ready.
            ending.stamp = b.Add<SceneEndingStamp>(b.Make("stamp", root, typeof(SpriteRenderer), typeof(Animator)));
            ending.stamp.animator = ending.stamp.GetComponent<Animator>();
            ending.stamp.transform.position = new Vector3(0, 4, 0);
            ending.stampAnchor = b.Make("stampAnchor", root);
            // The anchor sits 5 units above the stamp's starting height of 4.
            ending.stampAnchor.transform.position = new Vector3(0, 9, 0);
            ending.stampApprove = b.Make("stampApprove", root, typeof(SpriteRenderer));
            // The approve stamp starts 20 units below the origin, away from the other stamp parts.
            ending.stampApprove.transform.position = new Vector3(0, -20, 0);
            // The reject stamp is made as a prefab, not under root, so it stays outside the scene
            // tree. Its "text" child carries the label.
            ending.stampReject = b.Prefab("stampRejectPrefab", typeof(SpriteRenderer));
            b.Add<TextMesh>(b.Make("text", ending.stampReject)).text = "rejected";

            // One badge slot, which the scene copies for each further achievement of the stage.
            GameObject badges = b.Make("badges", root);
            // This offset is local to root, so the badge slot and its icon child sit 2 left and 3
            // down from the ending root.
            badges.transform.localPosition = new Vector3(-2, -3, 0);
            ending.badge = b.Add<SceneEndingBadge>(b.Make("badge", badges));
            ending.badge.icon = b.Make("icon", ending.badge.gameObject, typeof(SpriteRenderer));
        }
    }
}
