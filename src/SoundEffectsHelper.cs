/*
 * Plays one-shot sound effects through a scene-wide singleton. MakePianoSound turns a text token
 * from a song file into one of the assigned clips, and every clip is played at this object's
 * position.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundEffectsHelper : MonoBehaviour
{
	public static SoundEffectsHelper Instance;
	
	public AudioClip ButtonSound;
	
	/// <summary>
	/// Played for the tokens "-1" to "-7".
	/// </summary>
	public AudioClip ComboSound1u;
	public AudioClip ComboSound2u;
	public AudioClip ComboSound3u;
	public AudioClip ComboSound4u;
	public AudioClip ComboSound5u;
	public AudioClip ComboSound6u;
	public AudioClip ComboSound7u;
	
	/// <summary>
	/// Tokens "1" to "7" use ComboSound1 to ComboSound7, and "+1" to "+5" use ComboSound8 to
	/// ComboSound12. A trailing # picks the b variant where one exists.
	/// </summary>
	public AudioClip ComboSound1;
	public AudioClip ComboSound1b;
	public AudioClip ComboSound2;
	public AudioClip ComboSound3;
	public AudioClip ComboSound4;
	public AudioClip ComboSound4b;
	public AudioClip ComboSound5;
	public AudioClip ComboSound5b;
	public AudioClip ComboSound6;
	public AudioClip ComboSound7;
	public AudioClip ComboSound8;
	public AudioClip ComboSound8b;
	public AudioClip ComboSound9;
	public AudioClip ComboSound9b;
	public AudioClip ComboSound10;
	public AudioClip ComboSound11;
	public AudioClip ComboSound12;
	
	public AudioClip ErrorSound;

    /// <summary>
    /// Never used.
    /// </summary>
    private static Dictionary<string, int> ar;
	
	/// <summary>
	/// As in GlobalScript, a duplicate only logs an error and takes over Instance.
	/// </summary>
	void Awake()
	{
		if (Instance!=null)
			Debug.LogError("Multiple instances of SoundEffectsHelper!");

		Instance=this;
       
	}
	public void MakeButtonSound(){
        MakeSound(ButtonSound);
	}
	/// <summary>
	/// Tokens come from SongHandler.selectSong and are matched exactly, so stray whitespace or an
	/// unlisted token ends in the default branch.
	/// </summary>
	public void MakePianoSound(string value)
	{
        switch(value)
        {
            case "-1":
                MakeSound(ComboSound1u);
                break;
            case "-2":
                MakeSound(ComboSound2u);
                break;
            case "-3":
                MakeSound(ComboSound3u);
                break;
            case "-4":
                MakeSound(ComboSound4u);
                break;
            case "-5":
                MakeSound(ComboSound5u);
                break;
            case "-6":
                MakeSound(ComboSound6u);
                break;
            case "-7":
                MakeSound(ComboSound7u);
                break;
            // "0" plays nothing, leaving a silent step in the song.
            case "0":break;
            case "1":
                MakeSound(ComboSound1);
                break;
            case "1#":
                MakeSound(ComboSound1b);
                break;
            case "2":
                MakeSound(ComboSound2);
                break;
            case "3":
                MakeSound(ComboSound3);
                break;
            case "4":
                MakeSound(ComboSound4);
                break;
            case "4#":
                MakeSound(ComboSound4b);
                break;
            case "5":
                MakeSound(ComboSound5);
                break;
            case "5#":
                MakeSound(ComboSound5b);
                break;
            case "6":
                MakeSound(ComboSound6);
                break;
            case "7":
                MakeSound(ComboSound7);
                break;
            case "+1":
                MakeSound(ComboSound8);
                break;
            case "+1#":
                MakeSound(ComboSound8b);
                break;
            case "+2":
                MakeSound(ComboSound9);
                break;
            case "+2#":
                MakeSound(ComboSound9b);
                break;
            case "+3":
                MakeSound(ComboSound10);
                break;
            case "+4":
                MakeSound(ComboSound11);
                break;
            case "+5":
                MakeSound(ComboSound12);
                break;
            // Unknown tokens sound the same as "+5".
            default:
                MakeSound(ComboSound12);
                break;
        }		
	}
	
	public void MakeErrorSound(){
		MakeSound(ErrorSound);
	}
	
	
	
	
	/// <summary>
	/// PlayClipAtPoint creates a temporary AudioSource for each call, so overlapping notes do not
	/// cut each other off.
	/// </summary>
	private void MakeSound(AudioClip originalClip)
	{
		AudioSource.PlayClipAtPoint(originalClip, transform.position);
	}
}
