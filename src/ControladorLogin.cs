/*
 * Toggles Google Play Games sign-in from a tappable sprite. It keeps the sprite, a status text and
 * the saved "aceptaLogueo" preference in step with the shared GameManager.logueado flag. A touch
 * that begins on this object runs cambiarEstadoLogin, which plays the press animation and then
 * either signs out or calls mostrarLogueo. The authentication callback in mostrarLogueo sets the
 * flag and preference, refreshes the sprite through determinarEstado and schedules resetearTexto.
 * determinarAccion, sent by ControladorPresentacion.pedirLogueo, starts sign-in only when not
 * logged in and the preference is 1; otherwise it plays the play-button animation.
 */
using UnityEngine;
using System.Collections;
using GooglePlayGames;

public class ControladorLogin : MonoBehaviour {

	public Sprite spriteLogin;
	public Sprite spriteLogout;
	public GameObject moduloPresentacion;
	public GameObject textoEstado;

	/// <summary>
	/// Blocks a second press while cambiarEstadoLogin runs; it stays false until Start sets it.
	/// </summary>
	private bool clickAutorizado;
	private GameObject botonJugar;
	private GameObject fondoNegro;
	private GameObject botonMasJuegos;
	
	
	private void Awake(){
		botonJugar = GameObject.Find("BotonJugar");
		botonMasJuegos = GameObject.Find("BotonMasJuegos");
	}
	
	// Use this for initialization
	void Start () 
	{

		// A first run defaults to 1, so determinarAccion tries to sign in automatically until a
		// sign-out or a failed sign-in stores 0.
		if(!PlayerPrefs.HasKey("aceptaLogueo")){
			PlayerPrefs.SetInt("aceptaLogueo", 1);
		}
		
		determinarEstado();
		
		clickAutorizado = true;
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Code for OnMouseUp in iPhone
		if (Input.touchCount == 1) 
		{
			Touch myTouch = Input.GetTouch(0);
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(myTouch.position), Vector2.zero);
			
			// Needs exactly one touch, in its Began phase, on this object's own collider; hits on
			// any other collider are ignored.
			if(hit.collider && myTouch.phase == TouchPhase.Began && clickAutorizado && hit.collider.gameObject == gameObject){
				
				StartCoroutine(cambiarEstadoLogin());
				
			}
		}
	}
	
	
	public void determinarEstado(){
		if(GameManager.logueado){
			GetComponent<SpriteRenderer>().sprite = spriteLogout;
		}
		else{
			GetComponent<SpriteRenderer>().sprite = spriteLogin;
		}
	}

	IEnumerator cambiarEstadoLogin(){
		
		clickAutorizado = false;
		
		GetComponent<Animation>().Play("boton");
		// Waiting the clip length lets the press animation finish before the sign-in state
		// changes.
		yield return new WaitForSeconds(GetComponent<Animation>()["boton"].length);
		
		if(GameManager.logueado){
			((PlayGamesPlatform)Social.Active).SignOut();
			GameManager.logueado = false;
			
			// Storing 0 stops determinarAccion from starting sign-in on its own later.
			PlayerPrefs.SetInt("aceptaLogueo", 0);
			determinarEstado();
		}
		else{
			mostrarLogueo();
		}
		
		clickAutorizado = true;
	
	}
	
	public void determinarAccion(){
		if(!GameManager.logueado && PlayerPrefs.GetInt("aceptaLogueo") == 1){
			mostrarLogueo();
		}
		else{
			botonJugar.GetComponent<Animation>().Play("botonJugar");
		}
	}
	
	
	public void mostrarLogueo(){
	
		// Makes the call do nothing when already signed in.
		if(!GameManager.logueado){

			PlayGamesPlatform.Activate();
			
			textoEstado.SetActive(true);
			textoEstado.GetComponent<GUIText>().text = "Por favor espere...";
			
			
			// Both branches set the flag and preference, restore the sprite and clear the status
			// text 2 seconds later.
			Social.localUser.Authenticate((bool success) => {
				if(success){
					textoEstado.GetComponent<GUIText>().text = "Perfecto!";
					
					PlayerPrefs.SetInt("aceptaLogueo",1);
					
					GameManager.logueado = true;
					Invoke("resetearTexto",2);
					determinarEstado();
				}
				else{
			        textoEstado.GetComponent<GUIText>().text = string.Empty;
					
					PlayerPrefs.SetInt("aceptaLogueo", 0);
					
			        GameManager.logueado = false;
					Invoke("resetearTexto",2);
					determinarEstado();
			    }

				// Alpha 0 means the play button has not appeared yet, so after any sign-in attempt
				// the play, login and BotonMasJuegos buttons all play their "botonJugar" entry
				// clip.
				if(botonJugar.GetComponent<SpriteRenderer>().color.a == 0){
					botonJugar.GetComponent<Animation>().Play("botonJugar");
					
					GetComponent<Animation>().Play("botonJugar");
					
					botonMasJuegos.GetComponent<Animation>().Play("botonJugar");
				}
			});
		
		}
	}
	
	void resetearTexto(){
		textoEstado.GetComponent<GUIText>().text = string.Empty;
	}
}
