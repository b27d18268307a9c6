/*
 * Builds the end-of-round panel. On Start it stops the music, slides the camera over to the panel,
 * records a new high score, and shows the round result and the best value as text meshes. It then
 * freezes the stage and may show an interstitial ad. Classic mode (game type 1) shows times in
 * seconds, and the other modes show the score. The retry and exit methods are called from
 * buttonsScript; they slide the panel away and load a scene when the tween completes.
 */
using UnityEngine;
using System;

public class GameEndScript : MonoBehaviour {

    int currentLevel;
    float currentScore;
    float comboBonus;

    TextMesh textUI;
    StageScript theStage;	

	// Use this for initialization
	void Start () {
        // Placed at the x the camera is tweened to below, so the panel is where the camera ends up
        // after its one-second delay.
        transform.position=new Vector3(6,0,-5);

        FindObjectOfType<SongHandler>().stopSong();
		LeanTween.move(Camera.main.gameObject,new Vector2(6,0),0.5f).setEase(LeanTweenType.easeInSine).delay=1;
		
		theStage=FindObjectOfType<StageScript>();
		
		currentScore=theStage.score;

		// In modes other than classic, raising the high score also destroys this panel's bgRed
		// child (see GlobalScript.setHighScore), so that child must exist here.
		if (theStage.score>GlobalScript.Instance.getHighScore())
		{
			GlobalScript.Instance.setHighScore(theStage.score);
		}
		
		//score
		textUI=Instantiate(GlobalScript.Instance.textUI);
		textUI.transform.parent=transform;
		textUI.transform.position = new Vector3 (transform.position.x,transform.position.y,transform.position.z-1);
		textUI.fontSize=800;
        textUI.color = Color.white;
		
		//best
		TextMesh bestUI=Instantiate(textUI);
		bestUI.transform.parent=transform;
		bestUI.transform.position = new Vector3 (transform.position.x,transform.position.y+1,transform.position.z-1);
		bestUI.fontSize=250;
        bestUI.color = Color.white;
		
		// A lost round stores zero as the timer, and setBestTime ignores non-positive values, so
		// the best time is left unchanged.
		if (theStage.isLostLevel)
		{
			GlobalScript.Instance.setTimer(0);
		}
		
		if (GlobalScript.Instance.getGameType()==1)
		{
			textUI.text=System.Math.Round( GlobalScript.Instance.getTimer(),2)+"''";
			bestUI.text="Best "+System.Math.Round( GlobalScript.Instance.getBestTime(),2)+"''";
			
			if (theStage.isLostLevel)
			{
				textUI.fontSize=500;
				textUI.text="Level Failed";
			}
		}else{
			textUI.text=currentScore.ToString();
			bestUI.text="Best "+GlobalScript.Instance.getHighScore();
		}
		
		theStage.stopGame();

        GlobalScript.Instance.ShowAdToken += 1;
        Debug.Log(GlobalScript.Instance.ShowAdToken + " ###################################################");
        // The token counts every round end. With ShowAdTurnDelay 3 the ad shows on the 3rd, 6th
        // and later multiples, but only if it is loaded; a missed turn waits for the next
        // multiple. The delay must be non-zero, and a fresh ad is requested after each show.
        if ( GlobalScript.Instance.ShowAdToken % GlobalScript.Instance.ShowAdTurnDelay == 0 && GlobalScript.Instance.interstitial.IsLoaded() ) {
            GlobalScript.Instance.interstitial.Show();
            Debug.Log("Ad shown");
            GlobalScript.Instance.interstitial = GlobalScript.Instance.RequestInterstitial();
        }

	}
	
	public void retryButtonClicked()
	{
		LeanTween.move(this.gameObject,new Vector3(6,10,-8),0.5f).setEase(LeanTweenType.easeInSine).setOnComplete(retryLevel);
	}
	void retryLevel()
	{
		Application.LoadLevel("MainStage");
	}
	
	public void exitButtonClicked()
	{
		LeanTween.move(this.gameObject,new Vector3(12,0,-8),0.5f).setEase(LeanTweenType.easeInSine).setOnComplete(exitToMenu);
	}
	void exitToMenu()
	{
		Application.LoadLevel("Menu");
	}
	
	// Update is called once per frame
	void Update () {

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.LoadLevel("Menu");
        }
	}

}
