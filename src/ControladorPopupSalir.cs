/*
 * Drives an exit-confirmation popup. Start blocks clicks through GameManager.clickHabilitado and
 * spawns the fondoNegro overlay, then touches on botonContinuar or botonSalir run boton. boton
 * plays the press, reverses the popup and overlay animations and destroys the popup. Only "salir"
 * also sends volverCategorias to the Juego object and reloads the saved score.
 */
using UnityEngine;
using System.Collections;

public class ControladorPopupSalir : MonoBehaviour 
{

	private GameObject moduloJuego;
	/// <summary>
	/// Set once and never reset, because the popup is destroyed at the end of boton.
	/// </summary>
	private bool botonApretado;
	private GameObject fondoNegro;
	
	
	private void Awake(){
		moduloJuego = GameObject.Find("Juego");
	}
       	
	// Use this for initialization
	void Start () 
	{
		GameManager.clickHabilitado = false;
		fondoNegro = Instantiate(Resources.Load("fondoNegro")) as GameObject;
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
				
					switch (hitObject.name)
					{
						case "botonContinuar":
							StartCoroutine(boton(hitObject,"continuar"));
						break;
						
						case "botonSalir":
							StartCoroutine(boton(hitObject,"salir"));
						break;
					}
				}
			}
		}
	}
	
	IEnumerator boton(GameObject o, string accion){

		if(!botonApretado){
			botonApretado = true;
		 	
		 	//ANIMACION
			o.GetComponent<Animation>().Play();
			yield return new WaitForSeconds(o.GetComponent<Animation>()["boton"].length);

			// Speed -1 starting from normalizedTime 1 plays the opening clip backwards, which
			// closes the popup.
			GetComponent<Animation>()["popupSalir"].speed = -1;
			GetComponent<Animation>()["popupSalir"].normalizedTime = 1.0f;
			GetComponent<Animation>().Play("popupSalir");
			fondoNegro.GetComponent<FondoNegro>().cerrar();
			yield return new WaitForSeconds(GetComponent<Animation>()["popupSalir"].length);
			
			if(accion=="salir"){
				moduloJuego.SendMessage("volverCategorias");
				// Reloading puntaje from PlayerPrefs drops any unsaved points from the round being
				// left.
				GameManager.puntaje = PlayerPrefs.GetInt("puntaje");
				ControladorBonus.contador = 0;
			}

			// Clicks are re-enabled on both paths before the popup destroys itself.
			GameManager.clickHabilitado = true;
			Destroy(gameObject);
		}
	}
}
