/*
 * Holds the song list. Each TextAsset's text is a sequence of tokens separated by '_', which
 * StageScript plays through SoundEffectsHelper, while the AudioClips loop as background music.
 * Per-song enable flags start all true and are edited by the option toggles or by pickSong.
 */
using UnityEngine;

public class SongHandler : MonoBehaviour {




	public TextAsset[] songList;
	public AudioClip[] songFiles;


	string[] songNames;
	bool[] songEnables;
	
	AudioSource auds;

	public int last;


	// Use this for initialization
	void Start () {


        auds = gameObject.AddComponent<AudioSource>();
		
		songNames=new string[songList.Length];
		songEnables=new bool[songList.Length];

		for (int i =0;i<songList.Length;i++)
		{

			songNames[i]=songList[i].name;
			songEnables[i]=true;
		}
	}

	//manual select song
	public string[] selectSong(int value)
	{
		// One-based: selectSong(1) reads songList[0], unlike the zero-based methods below.
		return songList[value-1].text.Split('_');
	}


	//song manager
	
	public string[] getSongNames()
	{
		return songNames;
	}
	public string getSongNameNum(int value)
	{
		return songNames[value];
	}
	
	/// <summary>
	/// Returns the live array, so callers see later changes.
	/// </summary>
	public bool[] getSongEnables()
	{
		return songEnables;
	}
	public bool getSongEnableNum(int value)
	{
		return songEnables[value];
	}
	
	public void setSongEnables(int num,bool value)
	{
		songEnables[num]=value;
	}
	public void setAllToFalse()
	{
		for (int i =0;i<songEnables.Length;i++)
		{
			songEnables[i]=false;
		}
	}
	
	/// <summary>
	/// Leaves exactly one song enabled and remembers its index in last.
	/// </summary>
	public void pickSong(int i)
	{
	
		setAllToFalse();
		songEnables[i]=true;
		last=i;
		
		
	}

	//music player

	public void playSong(int i)
	{
		auds.clip=songFiles[i];
		auds.loop=true;
		auds.Play();
	}
	public void stopSong()
	{
		auds.Stop();
	}

}
