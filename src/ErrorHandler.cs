/*
 * Closes an error popup. A single touch that starts on an object tagged CerrarError runs boton,
 * which plays a sound and the press clip and then starts cerrarError by name. cerrarError sends
 * cambiarCamara with 0 to the main camera, plays the popup clip backwards and destroys the popup
 * after the clip length.
 */
using UnityEngine;
using System.Collections;

public class ErrorHandler : MonoBehaviour 
{
	public AudioClip sonidoGenerico;
	private bool botonApretado;
	
	
	// Use this for initialization
	void Start () 
	{
		botonApretado = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Code for OnMouseUp in iPhone
		if (Input.touchCount == 1) 
		{
			Touch myTouch = Input.GetTouch(0);
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(myTouch.position), Vector2.zero);
			
			if(hit.collider){
				
				GameObject hitObject = hit.collider.gameObject;
				
				if(myTouch.phase == TouchPhase.Began && !botonApretado){
					
					switch (hitObject.tag)
					{
						case "CerrarError":
							StartCoroutine(boton(hitObject,"cerrarError"));
						break;

					}
				}
			}
		}
	}
	
	IEnumerator boton(GameObject o, string funcion){
	
		botonApretado = true;
	 	ReproducirSonido.sonido(sonidoGenerico,transform.position);
	 
	 	//ANIMACION
		o.GetComponent<Animation>()["boton"].speed /= Time.timeScale;
		o.GetComponent<Animation>().Play("boton");
		yield return new WaitForSeconds(o.GetComponent<Animation>()["boton"].length*Time.timeScale);
	
		
		if(funcion!=null){
			StartCoroutine(funcion);
		}
		// Cleared as soon as cerrarError starts, not when it finishes.
		botonApretado = false;
	}

	IEnumerator cerrarError(){
		Camera.main.SendMessage("cambiarCamara",0);

		// Reverse playback from the end closes the popup the way it opened.
		GetComponent<Animation>()["popupError"].speed = -1;
		GetComponent<Animation>()["popupError"].normalizedTime = 1.0f;
		GetComponent<Animation>().Play("popupError");
		
		yield return new WaitForSeconds(GetComponent<Animation>()["popupError"].length);
		Destroy(gameObject);
	}
}
