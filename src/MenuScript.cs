using UnityEngine;

public class MenuScript : MonoBehaviour {

	public bool onMore;

	// Use this for initialization
	void Start () {
	
	
		// Fixes a portrait aspect of 0.6 whatever the device screen is.
		Camera.main.aspect=0.600f;
		
	}
	
	// Update is called once per frame
	void Update () {
	
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // On Android the back key maps to Escape and leaves the app from the menu.
            Application.Quit();
        }
	}
}
