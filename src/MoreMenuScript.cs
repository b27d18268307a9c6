/*
 * Draws the song and option toggles with IMGUI while MenuButtonScript has set showGUI. Each toggle
 * is written straight back into SongHandler or into GlobalScript.tileAnimation.
 */
using UnityEngine;

public class MoreMenuScript : MonoBehaviour {

	public bool showGUI;
	public GUISkin testGUIskin;
	
	SongHandler songHandler;

	// Use this for initialization
	void Start () {
		GlobalScript.Instance.createTextMesh("Song List",new Vector3(-1.2f,-5.75f,-1),250);
		GlobalScript.Instance.createTextMesh("Options",new Vector3(-1.2f,-10.8f,-1),250);
		
		songHandler = FindObjectOfType<SongHandler>();
			
	}
	
	void OnGUI(){

		if (showGUI){
			
			// Rows scale with the screen: at height 800 the first toggle sits at 100 px and each
			// next one 32 px lower, because Screen.height/25 is integer division.
			for ( int i = 0; i < songHandler.songList.Length; i++ ) {
				
				testGUIskin.customStyles[0].fontSize = Screen.height/40;
				testGUIskin.customStyles[0].padding.left = Screen.width/10;
				
				songHandler.setSongEnables( i, GUI.Toggle(
					new Rect( 
						30,
	                    2.5f * Screen.height/20 + (Screen.height/25) * i,
						Screen.width/18,
						Screen.height/28f),
					    songHandler.getSongEnableNum(i),
					    songHandler.getSongNameNum(i),
						testGUIskin.customStyles[0])
						);

			}

			GlobalScript.Instance.tileAnimation =GUI.Toggle(
						new Rect(
						30,
						6.5f * Screen.height/10,
						Screen.width/18,
						Screen.height/28f),
					    GlobalScript.Instance.tileAnimation,
					    "Tile Pressed Animation",
						testGUIskin.customStyles[0]);

		}
	}
}
