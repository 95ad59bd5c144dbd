/*
 * Sizes a header bar to the camera's visible width, lays out three buttons along it, and handles
 * single taps on them. Awake stretches the background to the orthographic view width and stores
 * that width in anchoHeader. Start then uses anchoHeader to place the navigation button at the
 * left edge and the login button at the right edge, and the login layout puts the share button
 * just left of it. Update raycasts the touch point and picks a coroutine by the hit object's tag;
 * each coroutine plays the button's animation before acting. Navigation acts on
 * ControladorCamara.POSICION_ACTUAL, and share opens an Android share chooser.
 */
using UnityEngine;
using System.Collections;

public class HeaderPrincipal : MonoBehaviour
{
	public GameObject fondo;
	public GameObject botonNavegacion;
	public GameObject botonLogin;
	public GameObject botonShare;
	public Sprite[] imgNavegacion = new Sprite[2];
	/// <summary>
	/// Shared by all instances and set by each Awake, so deshabilitar and habilitar only work after
	/// an Awake has run.
	/// </summary>
	public static GameObject contenedorHeader;
	private float anchoHeader;
	private bool botonApretado;
	private GameObject moduloApps;

	void Awake() {
		moduloApps = GameObject.Find("Apps");
		contenedorHeader = GameObject.Find("ContenedorHeaderPrincipal");
		botonApretado = false;
		// Resetting the x scale to 1 first means the width measured next is the unscaled width,
		// which the scale factor below divides by.
		this.fondo.transform.localScale = new Vector3(1, this.fondo.transform.localScale.y, 1);
		float anchoFondo = this.fondo.GetComponent<Renderer>().bounds.size.x;
		float altoFondo = this.fondo.GetComponent<Renderer>().bounds.size.y;
		// Visible world height is twice the orthographic size, and the width follows the screen
		// aspect: size 5 on a 1080x1920 screen gives 10 high and 10 / 1920 * 1080 = 5.625 wide.
		float alto = (Camera.main.orthographicSize * 2.0f);
        float ancho = ((alto / Screen.height) * Screen.width);
        // Since anchoFondo was measured at scale 1, scaling by ancho / anchoFondo makes the
        // background exactly the view width; with 5.625 and 2.5 the x scale becomes 2.25.
        this.fondo.transform.localScale = new Vector3( (ancho / anchoFondo), this.fondo.transform.localScale.y, 1);
		// Every button layout method depends on anchoHeader, so they must run after this, as Start
		// does.
		this.anchoHeader = this.fondo.GetComponent<Renderer>().bounds.size.x;
	}
	// Use this for initialization
	void Start () 
	{
		this.crearBotonNavegacion();
		this.crearBotonLogin();
	}

	public static void deshabilitar() {
		contenedorHeader.SetActive(false);
	}
	
	public static void habilitar() {
		contenedorHeader.SetActive(true);
	}

	private void crearBotonShare(float medida) {
		GameObject fondoNavegacion = this.botonShare.transform.FindChild("fondoNegro").gameObject;
		GameObject boton = this.botonShare.transform.FindChild("boton").gameObject;
		float ancho = fondoNavegacion.GetComponent<Renderer>().bounds.size.x;
		// The new x scale replaces the old one, so from a starting scale of 1 the share background
		// becomes 15% of the header width, e.g. about 0.84 of 5.625 units.
		float escalaNecesaria = (anchoHeader / ancho) * 0.15f;
		fondoNavegacion.transform.localScale = new Vector3(escalaNecesaria, fondoNavegacion.transform.localScale.y, 1);
		ancho = fondoNavegacion.GetComponent<Renderer>().bounds.size.x;
		// Right-aligned like the login button, then moved left by medida, the login button's
		// width, so the two sit side by side at the right edge; positions assume the header is
		// centered on x = 0.
		fondoNavegacion.transform.position = new Vector3( (anchoHeader/2) - (ancho/2) - medida, fondoNavegacion.transform.position.y, 1);
		// The tappable child follows its background's center.
		boton.transform.position = fondoNavegacion.transform.position;
	}

	private void crearBotonLogin() {
		GameObject fondoNavegacion = this.botonLogin.transform.FindChild("fondoNegro").gameObject;
		GameObject boton = this.botonLogin.transform.FindChild("boton").gameObject;
		float ancho = fondoNavegacion.GetComponent<Renderer>().bounds.size.x;
		// The login background takes 25% of the header width.
		float escalaNecesaria = (anchoHeader / ancho) * 0.25f;
		fondoNavegacion.transform.localScale = new Vector3(escalaNecesaria, fondoNavegacion.transform.localScale.y, 1);
		ancho = fondoNavegacion.GetComponent<Renderer>().bounds.size.x;
		fondoNavegacion.transform.position = new Vector3( (anchoHeader/2) - (ancho/2), fondoNavegacion.transform.position.y, 1);
		boton.transform.position = fondoNavegacion.transform.position;
		// Passes the final login width so share is laid out right next to it.
		crearBotonShare(ancho);
	}
	
	public void crearBotonNavegacion() {
		GameObject fondoNavegacion = this.botonNavegacion.transform.FindChild("fondoNegro").gameObject;
		GameObject boton = this.botonNavegacion.transform.FindChild("boton").gameObject;
		float ancho = fondoNavegacion.GetComponent<Renderer>().bounds.size.x;
		float escalaNecesaria = (anchoHeader / ancho) * 0.15f;
		fondoNavegacion.transform.localScale = new Vector3(escalaNecesaria, fondoNavegacion.transform.localScale.y, 1);
		ancho = fondoNavegacion.GetComponent<Renderer>().bounds.size.x;
		// Left edge: the center sits half its own width in from -anchoHeader / 2.
		fondoNavegacion.transform.position = new Vector3( (-anchoHeader/2) + (ancho/2), fondoNavegacion.transform.position.y, 1);
		boton.transform.position = fondoNavegacion.transform.position;
		determinarNavegacion();
	}

	public void determinarNavegacion() {
		GameObject boton = this.botonNavegacion.transform.FindChild("boton").gameObject;
		// imgNavegacion needs two sprites: the first for position 0, where the button quits, the
		// second for other positions, where it returns to position 0.
		if(ControladorCamara.POSICION_ACTUAL == 0)
			boton.GetComponent<SpriteRenderer>().sprite = this.imgNavegacion[0];
		else
			boton.GetComponent<SpriteRenderer>().sprite = this.imgNavegacion[1];		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Taps are ignored while a popup is open or when more than one finger is down.
		if(Input.touchCount == 1 && !GameManager.popup)
		{
			Touch touch = Input.GetTouch(0);
			// A zero-direction raycast returns the 2D collider under the touch point.
			RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint(touch.position), Vector2.zero);
			if (hit.collider) {
				GameObject o = hit.collider.gameObject;
				// Only the first frame of a touch counts, and not while boton is running, since
				// only boton sets botonApretado.
				if(touch.phase == TouchPhase.Began && !botonApretado) {
					switch(o.tag) {
						case "Navegacion":
							StartCoroutine(boton(o));
							break;
						case "Share":
							StartCoroutine(share(o));
							break;
					}
				}			
			}
		}
	}

	IEnumerator share(GameObject o) {
		if(o.GetComponent<Animation>()) {
			o.GetComponent<Animation>().Play("boton");
			// Waits twice the clip length so the press animation is seen before acting.
			yield return (new WaitForSeconds(o.GetComponent<Animation>()["boton"].length*2));
		}
		// Builds a plain-text send intent whose subject is the game name and whose text is a store
		// link ending in the package id.
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));		

		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), GameManager.NOMBRE_JUEGO);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "Descarga gratis la aplicacion en : https://play.google.com/store/apps/details?id=" + GameManager.paquete);

		intentObject.Call<AndroidJavaObject>("setType", "text/plain");
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		// The chooser is started from the running Unity activity.
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "COMPARTE LA TRIVIA!");
		currentActivity.Call("startActivity", jChooser);
	}
	
	IEnumerator boton(GameObject o) {
		botonApretado = true;
		if(o.GetComponent<Animation>()) {
			o.GetComponent<Animation>().Play("boton");
			yield return (new WaitForSeconds(o.GetComponent<Animation>()["boton"].length*2));
		}
		// Positions 10 and -10 return the camera to 0, and -10 also calls salir on the Apps
		// module's ControladorApps; position 0 quits the app, and other positions do nothing.
		if(ControladorCamara.POSICION_ACTUAL == 10) {
			Camera.main.SendMessage("cambiarCamara", 0);
		} else if(ControladorCamara.POSICION_ACTUAL == 0) {
			Application.Quit();			
		} else if(ControladorCamara.POSICION_ACTUAL == -10) {
			Camera.main.SendMessage("cambiarCamara", 0);
			moduloApps.GetComponent<ControladorApps>().salir();
		}
		botonApretado = false;
		yield return null;
	}
}
