/*
 * Keeps state that lasts across scenes in one persistent object reached through the static
 * Instance: the selected game type, the last round's timer, UI prefabs and styles, ad counters and
 * the interstitial ad. High scores per game type, the best classic time and the player name live
 * in PlayerPrefs. Their getters write a default when the key is missing. Game types 2 to 5 each
 * have their own high score key, while type 1 uses the best time instead.
 */
using UnityEngine;
using GoogleMobileAds.Api;


public class GlobalScript : MonoBehaviour {

	/// <summary>
	/// 1 classic, 2 arcade, 3 free, 4 zen, 5 relay, as set by MenuButtonScript.
	/// </summary>
	private int gameType=1;

	public static GlobalScript Instance;
	private float score;
	private float timer;
	private string username;
	
	
	public GUIStyle styleNormalInterface;
	public GUIStyle styleToggleInterface;
	public GUIStyle styleSmallText;
	
	public Transform gameOverInterfacePrefab;
	public TextMesh textUI;
	
	public bool tileAnimation=true;
	
	Vector3 gameoverPos;

    public int ShowAdToken;
    public int ShowAdTurnDelay;
    public int songPicked;


    public InterstitialAd interstitial;
// Use this for initialization

	void Awake()
	{
		// A second instance only logs an error; the newest one still replaces Instance.
		if (Instance!=null)
			Debug.LogError("Multiple instances of GlobalScript!");
		 
		
		Instance=this;
	}

	void Start () {

		// Keeps this object alive across Application.LoadLevel calls, so the game type and timer
		// survive the switch to MainStage and back.
		DontDestroyOnLoad(this.gameObject);

		tileAnimation=true;

        string appId = "";
        MobileAds.Initialize(appId);
        interstitial = RequestInterstitial();

	}
	
	//score stuffs
	
	public float getScore()
	{
		return score;
	}
	//return High Score score
	public float getHighScore()
	{
		// Game type 1, or any type not listed, falls through and returns 0.
		float highScore=0;
		
		if (gameType==2)
		{
			if(!PlayerPrefs.HasKey("HighScoreArcade") ){
				PlayerPrefs.SetFloat("HighScoreArcade",0);
			}
			highScore=PlayerPrefs.GetFloat("HighScoreArcade");
			
		}else if (gameType==3)
		{
			if(!PlayerPrefs.HasKey("HighScoreFree") ){
				PlayerPrefs.SetFloat("HighScoreFree",0);
			}
			highScore=PlayerPrefs.GetFloat("HighScoreFree");
		}else if (gameType==4)
		{
            
			if(!PlayerPrefs.HasKey("HighScoreZen") ){
				PlayerPrefs.SetFloat("HighScoreZen",0);
			}
			highScore=PlayerPrefs.GetFloat("HighScoreZen");
		}else if (gameType==5)
		{
            
			if(!PlayerPrefs.HasKey("HighScoreRelay") ){
				PlayerPrefs.SetFloat("HighScoreRelay",0);
			}
			highScore=PlayerPrefs.GetFloat("HighScoreRelay");
		}
		
		return highScore;
	}
	
	public void setHighScore(float value)
	{
		if (gameType==2)
		{
			PlayerPrefs.SetFloat("HighScoreArcade",value);
			
		}else if (gameType==3)
		{
			PlayerPrefs.SetFloat("HighScoreFree",value);
		}else if (gameType==4)
		{
			PlayerPrefs.SetFloat("HighScoreZen",value);
		}else if (gameType==5)
		{
			PlayerPrefs.SetFloat("HighScoreRelay",value);
		}
		
		// Needs a GameEndScript with a child named bgRed in the scene; GameEndScript.Start calls
		// this when a round beats the stored score.
		if (gameType!=1)
		Destroy(FindObjectOfType<GameEndScript>().transform.Find("bgRed").gameObject);
		
		
	}
	
	public void addScore(float value)
	{
		score+=value;
	}
	
	//timer
	
	public float getTimer()
	{
		return timer;
	}
	/// <summary>
	/// Example: with the default best of 60, setTimer(42.3) stores 42.3 as the best. setTimer(0)
	/// passes the check, but setBestTime drops the zero.
	/// </summary>
	public void setTimer(float value)
	{
		timer=value;
		if (getBestTime()>timer)
		{
			setBestTime(timer);
		}
	}
	
	public float getBestTime()
	{
		if(!PlayerPrefs.HasKey("BestTime") ){
			PlayerPrefs.SetFloat("BestTime",60);
		}
		
		return PlayerPrefs.GetFloat("BestTime");
	}
	
	public void setBestTime(float value)
	{
		if(value>0)
		PlayerPrefs.SetFloat("BestTime",value);
	}
	
	//username
	public void setUsername(string value)
	{
		PlayerPrefs.SetString("PlayerName",value);
		username=value;
	}
	public string getUsername()
	{
		if(!PlayerPrefs.HasKey("PlayerName") ){
			PlayerPrefs.SetString("PlayerName","PlayerName");
		}
		username=PlayerPrefs.GetString("PlayerName");
		return username;
	}
	
	//type of game being played
	
	public int getGameType()
	{
		return gameType;
	}
	public void setGameType(int value)
	{
		gameType=value;
	}
	
	public void createTextMesh(string text,Vector3 pos,int fontsize=250)
	{
		TextMesh tempText=Instantiate(textUI);
		tempText.transform.position=pos;
		tempText.fontSize=fontsize;
		tempText.text=text;
	}
	
	public void setGameOverPos(Vector3 value)
	{
		gameoverPos=value;
	}
	public Vector3 getGameOverPos()
	{
		return gameoverPos;
	}



    /// <summary>
    /// Loading only starts here, so the returned ad may not be ready yet; GameEndScript checks
    /// IsLoaded before calling Show.
    /// </summary>
    public InterstitialAd RequestInterstitial()
    {
        string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";

        InterstitialAd interstitial = new InterstitialAd(adUnitId);
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the interstitial with the request.
        interstitial.LoadAd(request);
        return interstitial;

    }
}
