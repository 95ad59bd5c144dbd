using UnityEngine;

public class StartAppBackPlugin : MonoBehaviour {

	// Use this for initialization
	void Start () {
        StartApp.StartAppWrapper.loadAd();
	}

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // A false return leads to exit; on true the app keeps running.
            if (!StartApp.StartAppWrapper.onBackPressed(name))
            {
                // Pressing back quits the game only when the ad call returns false.
                exit();
            }
        }
    }

    private void exit() {
        Application.Quit();
    }
}
