/*
 * Runs the store popup, where coins buy help items. Awake hides the message text and the settings
 * button; Start shows the balance and flags each BloqueStore block habilitado when
 * GameManager.monedas covers its price. A tap on an object tagged BotonCanjear or CerrarStore runs
 * boton, which stores the tapped object and starts canjear or cerrarStore by name. canjear reads
 * price, amount and type from the button's parent BloqueStore, adds the amount to the matching
 * GameManager counter and subtracts the coins, then refreshes the balance, the help counters and
 * the flags. Closing plays the store clip backwards, restores the banner, the settings button and
 * the click and popup flags, and then destroys the store.
 */
using UnityEngine;
using System.Collections;

public class ControladorStore : MonoBehaviour 
{
	public AudioClip sonidoMonedas;
	public AudioClip sonidoError;
	
	private bool botonApretado;
	/// <summary>
	/// The last button pressed, read by canjear; the close button is stored here too.
	/// </summary>
	private GameObject botonCanjear;
	private GameObject saldoDisponible;
	private GameObject mensaje;
	private GameObject botonSettings;
	private string textoMensaje;
	
	private void Awake(){
		saldoDisponible = transform.FindChild("saldoDisponible").gameObject;
		mensaje = transform.FindChild("mensaje").gameObject;
		mensaje.SetActive(false);
		
		botonSettings = GameObject.Find("BotonSettings");
		// GameObject.Find only returns active objects, so the reference is kept before hiding it
		// so that cerrarStore can reactivate it.
		botonSettings.SetActive(false);
	}
		
	// Use this for initialization
	void Start () 
	{
		botonApretado = false;
		setearSaldo();
		determinarHabilitado();
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		//Para el tema del boton back de android
		if(Input.GetKeyUp(KeyCode.Escape)){
			 // Escape is the Android back button, read on release so a held key closes the store
			 // once.
			 StartCoroutine( cerrarStore() );
		}
		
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
						case "BotonCanjear":
							StartCoroutine(boton(hitObject,"canjear"));
						break;
						
						case "CerrarStore":
							StartCoroutine(boton(hitObject,"cerrarStore"));
						break;
					}
				}
			}
		}
	
	}
	
	IEnumerator boton(GameObject o, string funcion){
		
		botonCanjear = o;
		botonApretado = true;
		
		if(o.GetComponent<Animation>()){
			// Scaling the speed one way and the wait the other keeps the press at its clip length
			// in real seconds, whatever Time.timeScale is.
			o.GetComponent<Animation>()["boton"].speed = 1 / Time.timeScale;
			o.GetComponent<Animation>().Play("boton");
			yield return new WaitForSeconds(o.GetComponent<Animation>()["boton"].length*Time.timeScale);
		}
		
		if(funcion!=null){
			StartCoroutine(funcion);
		}
		
		botonApretado = false;

	}
	
	IEnumerator canjear(){

		// The tapped button's parent must carry a BloqueStore.
		int precio = botonCanjear.transform.parent.GetComponent<BloqueStore>().precio;
		int cantidad = botonCanjear.transform.parent.GetComponent<BloqueStore>().cantidad;
		string tipo = botonCanjear.transform.parent.GetComponent<BloqueStore>().tipo;
		
		// Relies on the flag from the last determinarHabilitado run instead of rechecking monedas.
		// Example: with 120 coins and a price of 100 the flag is true; after buying, 20 remain and
		// the next run sets it false.
		if(botonCanjear.transform.parent.GetComponent<BloqueStore>().habilitado){
		
			// Only the three listed types change a counter.
			switch (tipo)
			{
				case "Pistas":
					GameManager.ayudaPista += cantidad;	
				break;
				
				case "50/50":
					GameManager.ayuda50 += cantidad;	
				break;
				
				case "Comodin":
					GameManager.ayudaComodin += cantidad;	
				break;
			}
			
			
			
			ReproducirSonido.sonido(sonidoMonedas,transform.position);
			StartCoroutine( mostrarMensaje("Canje realizado!"));
			
			// Only the in-memory values change here; GameManager.guardarPuntaje and guardarAyudas
			// write them to PlayerPrefs.
			GameManager.monedas -= precio;
			setearSaldo();
			modificarNumerosBloques();
		}
		else{
			ReproducirSonido.sonido(sonidoError,transform.position);
			StartCoroutine( mostrarMensaje("No tienes suficientes monedas"));
		}
		
		botonApretado = false;
		determinarHabilitado();
		
		yield return null;
	}
	
	IEnumerator cerrarStore(){
		
		GetComponent<Animation>()["abrirStore"].speed = -1;
		GetComponent<Animation>()["abrirStore"].normalizedTime = 1.0f;
		GetComponent<Animation>().Play("abrirStore");
		
		// Waits for the reversed clip to finish before touching other objects.
		yield return new WaitForSeconds(GetComponent<Animation>()["abrirStore"].length);
		
		// Both lookups are by name, so Juego and BannerStore must exist and be active.
		GameObject.Find("Juego").SendMessage("switchCartelAccion");
		
		GameObject banner = GameObject.Find("BannerStore");	
		banner.GetComponent<Animation>()["moverBannerStore"].speed = -1;
		banner.GetComponent<Animation>()["moverBannerStore"].normalizedTime = 1.0f;
		banner.GetComponent<Animation>().Play("moverBannerStore");
		
		// Clearing these lets other screens accept taps again.
		GameManager.popup = false;
		GameManager.clickHabilitado = true;
		botonSettings.SetActive(true);
		
		GameObject[] bloquesAyuda = GameObject.FindGameObjectsWithTag("BloqueAyuda");
			
		if(bloquesAyuda.Length>0){
			foreach(GameObject bloque in bloquesAyuda){
				// Each help block rechecks its enabled state after any purchases.
				bloque.SendMessage("checkearHabilitado");
			}
		}
		
		Destroy(gameObject);
	}
	
	void setearSaldo()
	{
		// For example, 250 coins shows "Disponible : 250".
		saldoDisponible.GetComponent<TextMesh>().text = "Disponible : "+GameManager.monedas;
	}
	
	void determinarHabilitado(){
	
		GameObject[] bloquesStore = GameObject.FindGameObjectsWithTag("BloqueStore");
		
		if(bloquesStore.Length>0){
	
			foreach(GameObject bloque in bloquesStore){
				
				int precioBloque = bloque.GetComponent<BloqueStore>().precio;
				
				if(GameManager.monedas>=precioBloque){
					bloque.GetComponent<BloqueStore>().habilitado = true;
				}
				else{
					bloque.GetComponent<BloqueStore>().habilitado = false;
				}
			}
		}
	}
	
	void modificarNumerosBloques(){
		
		GameObject[] bloquesAyuda = GameObject.FindGameObjectsWithTag("BloqueAyuda");
		
		if(bloquesAyuda.Length>0){
			foreach(GameObject bloque in bloquesAyuda){
				bloque.SendMessage("actualizarNumero");
			}
		}
	}
	
	IEnumerator mostrarMensaje(string texto){
		TextMesh tm = mensaje.GetComponent<TextMesh>();
		mensaje.SetActive(true);
		tm.text = texto;
		// Shown for 2 scaled seconds. A second message within that time replaces the text, but the
		// first timer still clears it.
		yield return new WaitForSeconds(2.0f);
		tm.text = string.Empty;
		mensaje.SetActive(false);
	}
	
	/// <summary>
	/// Static, so the three help counters can be saved under their keys without an open store.
	/// </summary>
	public static void guardarAyudas()
	{
		PlayerPrefs.SetInt("ayuda_comodin",GameManager.ayudaComodin);
		PlayerPrefs.SetInt("ayuda_pista",GameManager.ayudaPista);
		PlayerPrefs.SetInt("ayuda_50",GameManager.ayuda50);
	}
}
