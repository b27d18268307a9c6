using UnityEngine;

public class SongButton : MonoBehaviour {

	public int songid=0;
	
	MenuButtonScript mb;

	// Use this for initialization
	void Start () {

		mb=GetComponent<MenuButtonScript>();
	}
	
	// Update is called once per frame
	void Update () {
		
		
	}
	
	/// <summary>
	/// Enables only this song, then runs the menu button's release, which starts the game.
	/// </summary>
	public void onPress()
	{
		FindObjectOfType<SongHandler>().pickSong(songid);
		
		GlobalScript.Instance.songPicked = songid;

        SoundEffectsHelper.Instance.MakePianoSound("1");
		
		// Needs a MenuButtonScript on the same object.
		mb.OnMouseUp();
		
	}
	
}
