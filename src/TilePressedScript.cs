using UnityEngine;

public class TilePressedScript : MonoBehaviour {

	public bool isWhite;
	public bool isBlack;
	public bool isStart;
	public bool isEnd;

	public int tileID;

	StageScript stage;

	// Use this for initialization
	void Start () {
		gameObject.AddComponent<BoxCollider2D>();

		stage = FindObjectOfType<StageScript>();
	}

	void OnMouseDown()
	{
		// Until the start tile is tapped, the other tiles do nothing.
		if (!stage.startGame && !isStart)
			return;

		if (isStart)
		{
			stage.startGame=true;
			Destroy(this);
			advance();
		}
		if (isBlack)
		{
			stage.addScore();
			// Relay gains 10 seconds at every 50th point.
			if (stage.gameType==5 && stage.score%50==0)
			{
				stage.addTimerCustom(10);
			}
			Destroy(this);
			if (GlobalScript.Instance.tileAnimation)
				LeanTween.scale(gameObject,new Vector3(0,0,0),0.2f);
			else
				transform.localScale=new Vector3(0,0,0);
			advance();
		}
		if (isWhite)
		{
			Instantiate(stage.buttonWrong).position=transform.position;
			SoundEffectsHelper.Instance.MakeErrorSound();
			endRound(true);
		}
	}

	// Update is called once per frame
	void Update () {
		// A black tile left below the board is arcade's missed tile, or a skipped row elsewhere.
		if (isBlack && transform.position.y<-5)
		{
			endRound(true);
		}
		// The finish tile wins a classic round once it reaches the bottom row.
		if (isEnd && transform.position.y<=-3.75f)
		{
			GlobalScript.Instance.setTimer(stage.timer);
			endRound(false);
		}
	}

	/// <summary>
	/// Every mode but arcade moves the board down one row for each tile pressed.
	/// </summary>
	void advance()
	{
		if (stage.gameType==2)
			return;

		stage.generateTopRowOfTile();
		stage.tombolContainer.position=stage.tombolContainer.position+Vector3.up*(-2.5f);
	}

	void endRound(bool lost)
	{
		if (lost)
			stage.isLostLevel=true;

		stage.stopGame();
		Instantiate(GlobalScript.Instance.gameOverInterfacePrefab);
		FindObjectOfType<Main_Menu>().switchMenu();
	}
}
