/*
 * Pause screen. While shown, the Pause button resumes through GameManager.UnPause. The menu
 * handlers either resume, or unpause and leave for the map by storing "SceneMap" in
 * Globals.nextSceneName before loading SceneLoading. Show enables the menu and selects item 0;
 * Hide disables it.
 */
using UnityEngine;
using System.Collections;

using MoreMountains.CorgiEngine;
using UnitySampleAssets.CrossPlatformInput;


public class ScreenPause : RIPGUI 
{
    public MenuSelector menu;

    void Start()
    {
		
    }



    override public void Update()
    {
        base.Update ();


        if (isShown)
        {
            if (CrossPlatformInputManager.GetButtonDown("Jump"))
            {
                
            }
            if (CrossPlatformInputManager.GetButtonDown("Pause"))
            {
                GameManager.Instance.UnPause();
            }
            
        }
    }

    public void MenuResumeSelected()
    {
        GameManager.Instance.UnPause();
    }

	IEnumerator MenuResumeSelectedCo()
	{
        Debug.Log("MenuResumeSelectedCo");

        yield return new WaitForSeconds(0.01f);
        Debug.Log("MenuResumeSelectedCo 2");
        GameManager.Instance.UnPause();

        yield return 0;
	}

    public void MenuExitSelected()
    {

		GameManager.Instance.UnPause();

        Globals.nextSceneName = "SceneMap";
        UnityEngine.SceneManagement.SceneManager.LoadScene("SceneLoading");
        
    }





    public override void Show()
	{
		base.Show();

        // Reselecting item 0 on each Show starts the menu on its first entry every time.
        menu.isEnabled = true;
        menu.SelectMenu(0);
    }

	public override void Hide()
	{
		base.Hide();

		menu.isEnabled = false;
    }

}
