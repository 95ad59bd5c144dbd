/*
 * Runs the title screen. On Start it creates the ad banner, plays its intro animation and starts
 * RecuperarDatos.instancia.getAds. Space, or a single touch on BotonJugar or BotonMasJuegos while
 * GameManager.popup is false, goes through boton, which plays a sound and the press clip and then
 * starts the named coroutine by string. Those coroutines move the main camera with a cambiarCamara
 * message: +10 for levels and -10 for more apps. OnEnable restarts the presentation music and
 * header once GameManager.start is true.
 */
using UnityEngine;
using System.Collections;
using GooglePlayGames;

public class ControladorPresentacion : MonoBehaviour {

	public AudioClip sonidoGenerico;
	public GameObject musica;
	public GameObject botonLogin;
	
	private bool botonApretado;
	private GameObject botonJugar;
	private GameObject fondoHeader;
	
	private void Awake(){
		botonJugar = GameObject.Find("BotonJugar");
	}
	
	// Use this for initialization
	void Start () 
	{
		botonApretado = false;
		
		GameManager.crearBanner();
		
		GetComponent<Animation>().Play();
		
		StartCoroutine( RecuperarDatos.instancia.getAds() );
	}
	
	void pedirLogueo(){
		// Forwards to the login button's child "boton". Its determinarAccion either starts sign-in
		// or plays the play-button animation.
		botonLogin.transform.FindChild("boton").gameObject.SendMessage("determinarAccion");		
	}
	
	void OnEnable(){
		if(GameManager.start){
			musica.GetComponent<ReproducirMusica>().reproducirMusicaPresentacion();
			HeaderPrincipal.habilitar();
			GameManager.videoHabilitado = true;
		}
	}
	
	
	// Update is called once per frame
	void Update () 
	{
	
		// GetKey is true on every frame the key is held; botonApretado keeps boton from starting
		// again until the current press ends.
		if( Input.GetKey(KeyCode.Space) && !botonApretado ){
		 	StartCoroutine( boton( GameObject.Find("BotonJugar") ,"mostrarPantallaNiveles") );
		}

		// Code for OnMouseUp in iPhone
		if (Input.touchCount == 1 && !GameManager.popup) 
		{
			Touch myTouch = Input.GetTouch(0);
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(myTouch.position), Vector2.zero);
			
			if(hit.collider){
				
				GameObject hitObject = hit.collider.gameObject;
				
				if(myTouch.phase == TouchPhase.Began && !botonApretado){
					
					switch (hitObject.name)
					{
						case "BotonJugar":
							StartCoroutine(boton(hitObject,"mostrarPantallaNiveles"));
						break;
						
						case "BotonMasJuegos":
							StartCoroutine(boton(hitObject,"mostrarApps"));
						break;
					}
				}
			}
		}
	}
	
	IEnumerator boton(GameObject o, string funcion){
	 	// Set before the wait so further taps are dropped until this coroutine ends.
	 	botonApretado = true;
	 	ReproducirSonido.sonido(sonidoGenerico,transform.position);
	 
	 	//ANIMACION
		if(o.GetComponent<Animation>()){
			o.GetComponent<Animation>().Play("boton");
			// Waits twice the clip length before acting.
			yield return new WaitForSeconds(o.GetComponent<Animation>()["boton"].length*2);
		}
		
		
	
		if(funcion!=null){
			// The string form finds the coroutine by method name on this component, so funcion
			// must exactly match mostrarApps, mostrarPantallaNiveles or cerrarJuego.
			StartCoroutine(funcion);
		}
		botonApretado = false;
	}
	
	IEnumerator mostrarApps(){
		Camera.main.SendMessage("cambiarCamara",-10);
		return null;
	}
	
	IEnumerator mostrarPantallaNiveles(){
		Camera.main.SendMessage("cambiarCamara",10);
		return null;
	}
	
	
	IEnumerator cerrarJuego(){
		Application.Quit();
		yield return null;
	}
	
	void activarBotonJugar(){
		botonJugar.SetActive(true);
		// Setting speed 1 and time 0 makes the entry clip play forwards from the start, even after
		// a reversed playback.
		botonJugar.GetComponent<Animation>()["botonJugar"].speed = 1;
		botonJugar.GetComponent<Animation>()["botonJugar"].normalizedTime = 0;
		botonJugar.GetComponent<Animation>().Play("botonJugar");
	}
	
	void desactivarBotonJugar(){
		botonJugar.SetActive(false);
	}
}
