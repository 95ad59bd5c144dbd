// Stand-in for the analytics plug-in: Awake sets the instance; a logged screen is printed.
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
	public static GoogleAnalytics instance;

	void Awake() => instance = this;

	public void LogScreen(string pantalla) => print("Analytics: " + pantalla);
}
