/*
 * Reports the loaded scene's name to Google Analytics as a screen view, when an instance exists.
 */
using UnityEngine;

public class Analytics : MonoBehaviour {
	
	
	// Use this for initialization
	void Start () {
    if( GoogleAnalytics.instance )
        GoogleAnalytics.instance.LogScreen("Adivina el Cantante_"+Application.loadedLevelName );
	}
}
