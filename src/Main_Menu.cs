/*
 * Handles the menu screen buttons. Each one plays the same piano sound, then either flips which of
 * two menu objects is active or opens a URL set in the inspector.
 */
using UnityEngine;

public class Main_Menu : MonoBehaviour {

    public GameObject menu1;
    public GameObject menu2;


    public string rateLink;
    public string moreLink;

    // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// StageScript also calls this when a timed mode runs out.
    /// </summary>
    public void switchMenu()
    {
        SoundEffectsHelper.Instance.MakePianoSound("1");

        menu1.SetActive(!menu1.activeSelf);
        menu2.SetActive(!menu2.activeSelf);
    }

    public void rate()
    {
        SoundEffectsHelper.Instance.MakePianoSound("1");

        Application.OpenURL(rateLink);
    }

    public void more()
    {
        SoundEffectsHelper.Instance.MakePianoSound("1");
        Application.OpenURL(moreLink);
    }

}
