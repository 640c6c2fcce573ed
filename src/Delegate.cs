/*
 * Declares the void callback signatures that game code uses to report finished animations and cut
 * scenes, menu and level choices, and obstacle or checkpoint hits.
 */
using UnityEngine;

public delegate void TimmyPowerUp_Complete ();		// last frame of TimmyPowerUp animation
public delegate void TimmyCelebrate_Complete ();	// last frame of TimmyCelebrate animation

public delegate void ScreenDataGridMenu_ItemSelected ( ScreenDataGridMenuItem item );
public delegate void ScreenSelectLevel_LevelSelected ( int stageIndex, int levelIndex );

/// <summary>
/// Carries only a level index, unlike the two-index select-screen callback above.
/// </summary>
public delegate void MapLevel_LevelSelected ( int levelIndex );

/// <summary>
/// Takes no arguments, so a handler cannot tell from the call which animation finished.
/// </summary>
public delegate void TimmyCharacter_AnimationCompleteMethod ();

public delegate void ObstacleTriggered ( Obstacle obstacle );

public delegate void CutSceneCompleteEvent ();

public delegate void RIPCutSceneManager_CutSceneStop ( CutScene cutScene );

public delegate void RIPCheckPointPlayerHit ( RIPCheckPoint checkpoint );
