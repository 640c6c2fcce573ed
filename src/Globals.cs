/*
 * Static fields that keep run-wide state across scene loads: next scene, deaths, timers, current
 * stage and level, last memento.
 */
using UnityEngine;


public class Globals
{
	public static bool isFirstTimeMainMenu = true;

	
	public static string nextSceneName;
    public static int numDeath;
    public static float gameTimer;
    public static float levelTimer;


    public static int currentStageIndex;
    public static int currentLevelIndex;

    public static bool isStageStartedAtBeginning;

    public static MementoData lastMementoObtained;

   

}
