/*
 * Drives a clickable menu entry. The more button slides the camera down to the options area and
 * back, tracking the state in MenuScript.onMore. Any other entry stores its game type and slides
 * the camera left before loading MainStage.
 */
using UnityEngine;

public class MenuButtonScript : MonoBehaviour {

	public bool classicMode;
	public bool arcadeMode;
	public bool freeMode;
	public bool zenMode;
	public bool relayMode;
	public bool moreButton;
	
	private MenuScript theMenu;

	// Use this for initialization
	void Start () {
        theMenu = FindObjectOfType<MenuScript>();

		// Adds the collider that lets OnMouseDown and OnMouseUp fire on this object.
		gameObject.AddComponent<BoxCollider2D>();
		
		
	}
	
	void OnMouseDown()
	{
        SoundEffectsHelper.Instance.MakePianoSound("1");
	}
	public void OnMouseUp()
	{
       
		if (moreButton)
		{
			if (theMenu.onMore)
			{
				hideMoreWindows();
				LeanTween.move(Camera.main.gameObject,new Vector2(0,0),0.5f).setEase(LeanTweenType.easeOutSine);
				theMenu.onMore=false;
			} else {
				LeanTween.move(Camera.main.gameObject,new Vector2(0,-10),0.5f).setEase(LeanTweenType.easeOutSine).setOnComplete(showMoreWindows);
				theMenu.onMore=true;
			}
			
		}else{
            
			//game type
			if (classicMode)
			{
				GlobalScript.Instance.setGameType(1);
			}
			if (arcadeMode)
			{
				GlobalScript.Instance.setGameType(2);
			}
			if (freeMode)
			{
				GlobalScript.Instance.setGameType(3);
			}
			if (zenMode)
			{
				GlobalScript.Instance.setGameType(4);
			}
			if (relayMode)
			{
				GlobalScript.Instance.setGameType(5);
			}
			
			LeanTween.move(Camera.main.gameObject,new Vector2(-6,0),1).setEase(LeanTweenType.easeInSine).setOnComplete(playGame);
			
			
		}
		
	}
	
	void showMoreWindows()
	{
		FindObjectOfType<MoreMenuScript>().showGUI=true;
	}
	
	void hideMoreWindows()
	{
		FindObjectOfType<MoreMenuScript>().showGUI=false;
	}
	
	void playGame()
	{
		Application.LoadLevel("MainStage");
	}
}
