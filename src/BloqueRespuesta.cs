using UnityEngine;

public class BloqueRespuesta : MonoBehaviour {

	/// <summary>
	/// Text compared against GameManager.respuestaCorrecta by the help power-ups to find the right
	/// answer.
	/// </summary>
	public string textoRespuesta;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
