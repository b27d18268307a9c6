using UnityEngine;

public class SplashScreenScript : MonoBehaviour {
	public float duration=0;

	public string sponsorURL;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Counts down each frame and loads scene 1 once it reaches zero; the load is requested
		// again on every frame after.
		if (duration>0)
			duration-=Time.deltaTime;
		else{

            Application.LoadLevel(1);
			duration=0;
		}


        // Any click or tap during the splash opens the sponsor link.
        if (Input.GetMouseButtonDown(0))
        {
            Application.OpenURL(sponsorURL);
        }
	}
}
