/*
 * Runs a round on MainStage. It lays out four-column tile rows inside tombolContainer, picks a
 * song whose tokens are played one per scored tap, and advances the mode's clock each frame.
 * Classic (type 1) counts time up and caps the board with an end tile after 60 rows. Arcade (2)
 * scrolls the container down ever faster, and free (3) only counts score. Zen (4) and relay (5)
 * count down from 30 and 10 seconds and end the round at zero.
 */
using UnityEngine;
using System;

public class StageScript : MonoBehaviour {
	
	public float score;

	public int beforeEnd=1;
	
	public int rowGenerated=0;
	
	public Transform buttonWhite;
	public Transform buttonBlack;
	public Transform buttonStart;
	public Transform buttonEnd;
	public Transform buttonWrong;
	private float speed=0.12f;
	
	public int gameType;
	public bool startGame;
	public float timer;
	private float timerCustom;
	
	TextMesh scoreUI;
	
	public Transform tombolContainer;
	
	string[] song;
	public bool isLostLevel;
	
	float tileSize;
	
	int cursorSound=0;
	string soundPlayed;
	
	TilePressedScript[] tiles;
	
	bool haveGeneratedTiles=false;
	
	// Use this for initialization
	void Start () {


		Camera.main.aspect=0.600f;
		
		Camera.main.transform.position = new Vector3 (0, -10, -10);
		LeanTween.move(Camera.main.gameObject,new Vector2(0,0),0.5f).setEase(LeanTweenType.easeInSine);
		
		
		score=0;
		timer=0;
		timerCustom=30;
		
		rowGenerated=0;
		
		
		gameType=GlobalScript.Instance.getGameType();
		
		tileSize=2.5f;
		
		//UI
		scoreUI=Instantiate(GlobalScript.Instance.textUI);
		scoreUI.transform.position= new Vector3(0 , 4.2f , -3);
		scoreUI.text="0";
		
		if (gameType==4)
		{
			scoreUI.text=timerCustom+"''";
		}
		
		if (gameType==5)
		{
			timerCustom=10;
			scoreUI.text=timerCustom+"''";
		}
		
		generateStartTile();
		
		// Rows go at y -1.25, 1.25 and 3.75, one tileSize apart above the start tile.
		for ( int j=1;j<4;j++)
		{
			
			generateRowOfTile(-3.75f+(j*tileSize));
		}

		setFirstSong ();
		
	}
	
	void setFirstSong()
	{

		// Only the first three songs are checked here, but songCode below can reach 4, so the list
		// needs at least four entries.
		if(!FindObjectOfType<SongHandler>().getSongEnableNum(0) &&
		   !FindObjectOfType<SongHandler>().getSongEnableNum(1) &&
		   !FindObjectOfType<SongHandler>().getSongEnableNum(2))
		{
			setRandomSong();
		}else{


			
		//pick random song between 1-N valid length
		int songCode = 1+Mathf.RoundToInt( UnityEngine.Random.value * (3) );
		print ("random song get= "+songCode);
			// Rounding Random.value*3 gives songCode 1 or 4 with a chance of 1/6 each, and 2 or 3
			// with a chance of 1/3 each.
			if (!FindObjectOfType<SongHandler>().getSongEnableNum(songCode-1))
			{
				Debug.LogWarning("song "+songCode+" disabled, setting another random song");
				setRandomSong();
			}else{
				print("song enable, applying song number "+songCode);
				song = FindObjectOfType<SongHandler>().selectSong(songCode);
			}

		}
	}

	void setRandomSong()
	{

		print("setting random song");

		// Picks 1 to the list length and retries until an enabled song comes up; if no song is
		// enabled the first pick is kept.
		int maxlimit =FindObjectOfType<SongHandler>().songList.Length- 1;
		// With five songs, maxlimit is 4, so songCode runs from 1 to 5 and maps to indexes 0 to 4.
		int songCode = 1+Mathf.RoundToInt( UnityEngine.Random.value * maxlimit );
		print ("random song get= "+songCode);
		if (!FindObjectOfType<SongHandler>().getSongEnableNum(songCode-1) && Array.IndexOf(FindObjectOfType<SongHandler>().getSongEnables(),true)>=0)
		{
			Debug.LogWarning("song "+songCode+" disabled, setting another random song");
			setRandomSong();
		}else{
			print("song enable, applying song number "+songCode);
			song = FindObjectOfType<SongHandler>().selectSong(songCode);
		}
		
	}

	public void addScore()
	{
		// When the song runs out, that call plays no note; it picks a new song and resets the
		// cursor. With a 3-token song, taps 1 to 3 play, tap 4 is silent and tap 5 starts the new
		// song.
		if (cursorSound<song.Length)
		{
			soundPlayed = song[cursorSound];
			SoundEffectsHelper.Instance.MakePianoSound(soundPlayed);
			cursorSound++;
		}
		else{
			setRandomSong();
			cursorSound=0;
		}
		
		score++;
		if (gameType==2 || gameType==3)
		{
		scoreUI.text=score.ToString();
		}		
	}
	
	void generateStartTile()
	{
		Transform clone;
		
		clone=Instantiate(buttonStart);
		clone.transform.parent = tombolContainer.transform;
		clone.position=new Vector2(0,-3.73f);
	}
	
	public void generateRowOfTile(float posY)
	{
		int maxColumn=4;
		
		float random_0_3 = Mathf.FloorToInt(UnityEngine.Random.value*maxColumn);
		
		for ( int j=0;j<maxColumn;j++)
		{		
			Transform clone;
			float z=0;
			
			if(random_0_3 == j ){
				clone = buttonBlack;
				z=-1;
			}
			else
				clone = buttonWhite;
			
			clone=Instantiate(clone);
			clone.transform.parent = tombolContainer.transform;
			// Columns sit at x -2.25, -0.75, 0.75 and 2.25, and the black tile gets z -1 to sit in
			// front. Position is set after parenting, so it is in world space.
			clone.position=new Vector3((-2.25f)+(j*1.5f),posY,z);
			//add tile ID
			clone.GetComponent<TilePressedScript>().tileID=j;
		}
		
		rowGenerated++;
	}
	
	void generateEndTile()
	{
		Transform clone;
		
		clone=Instantiate(buttonEnd);
		clone.transform.parent = tombolContainer.transform;
		clone.position=new Vector2(0,6.25f);
	}
	
	public void generateTopRowOfTile()
	{
		
		// After more than 60 rows in classic mode, every further call adds the end tile instead of
		// a row.
		if (gameType==1 && rowGenerated>60)
		{
			generateEndTile();
		}else{
			
			
			// Starts at -6, so the new row goes at -3.5 if no tile is found.
			float topMostRow = -6.0f;
			
			
			tiles= FindObjectsOfType<TilePressedScript>();
			foreach(TilePressedScript t in tiles){
				
				
				
				
				if (t!=null)
				{
					if (t.transform.position.y>topMostRow)
					{
						topMostRow=t.transform.position.y;
					}
				}
				
				
			}
			
			generateRowOfTile(topMostRow+tileSize);
		}
	}
	
	public void stopGame()
	{
		startGame=false;
		
		
			tiles= FindObjectsOfType<TilePressedScript>();
			foreach(TilePressedScript t in tiles){
				if (t!=null)
				{
					// Removes only the TilePressedScript component, leaving the tile objects
					// visible but no longer responding.
					Destroy(t);
				}
				
				
			}
		
	}
	
	public void addTimerCustom(float value)
	{
		timerCustom+=value;
	}
	
	// Update is called once per frame
	void Update () {
		
		
		if (gameType==1 && startGame)
		{
			timer+=Time.deltaTime;
			scoreUI.text= System.Math.Round(timer,2)+"''";
		}
		
		
		if (gameType==4 || gameType==5)
		{
			if (startGame)
			{
				timerCustom-=Time.deltaTime;
				// stopGame clears startGame, so the game-over panel is created only once.
				if (timerCustom<=0)
				{
					timerCustom=0;
					stopGame();
					Instantiate (GlobalScript.Instance.gameOverInterfacePrefab);
					
					FindObjectOfType<Main_Menu>().switchMenu();
					
				}
				scoreUI.text= System.Math.Round(timerCustom,2)+"''";
			}
		}
		
		if (gameType==2 && startGame)
		{

			Vector3 temp_scalePosition=Vector3.up* (-1)*speed;

			
			
			// C# % keeps the sign of the negative container y, so the remainder lies in (-2.5, 0].
			// At y -0.5 the floor is -1 and a row is made; at -1.5 the latch resets; at -2.7
			// (remainder -0.2) the next row comes.
			if (Mathf.Floor(tombolContainer.position.y%tileSize)>=(-1))
			{
				if (!haveGeneratedTiles)
				{
					generateTopRowOfTile();
					haveGeneratedTiles=true;
				}
			}else{
				haveGeneratedTiles=false;
			}
			
			//move vertical by pixel
			speed+=0.00003f;
			tombolContainer.position=tombolContainer.position+temp_scalePosition;
			
		}
		
		
		
	
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.LoadLevel("Menu");
        }
	

	}
	
}
