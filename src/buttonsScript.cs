/*
 * Makes the end panel's retry and menu buttons play a sound on press. On release, each calls the
 * matching method on the parent's GameEndScript.
 */
using UnityEngine;

public class buttonsScript : MonoBehaviour {

    public bool isResume;
    public bool isRetry;
    public bool isBackToMenu;

	// Use this for initialization
	void Start () {
	
	}
	
	void OnMouseDown () {
        if (isRetry) {
            SoundEffectsHelper.Instance.MakePianoSound("1");
        }
        if (isBackToMenu) {
            SoundEffectsHelper.Instance.MakePianoSound("7");
        }
	}
    void OnMouseUp()
    {
        if (isRetry)
        {
            // Does nothing unless the parent carries a GameEndScript.
            if (transform.parent.GetComponent<GameEndScript>() != null)
            {
                transform.parent.GetComponent<GameEndScript>().retryButtonClicked();
            }
        }
        if (isBackToMenu)
        {
            if (transform.parent.GetComponent<GameEndScript>() != null) {
                transform.parent.GetComponent<GameEndScript>().exitButtonClicked();
            }
        }
    }
}
