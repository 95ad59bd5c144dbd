/*
 * Its private iniciar method loads the scene named Main.
 */
using UnityEngine;

public class Solvenix : MonoBehaviour {

	private void iniciar () 
	{
		Application.LoadLevel("Main");
	}
}
