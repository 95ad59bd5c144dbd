/*
 * Shows a vertically scrolling list of app entries, with drag and momentum, and opens an entry's
 * link when tapped. OnEnable asks the main camera to fetch the apps and adds a dark backdrop.
 * `inicializar` builds one block per app from the RecuperarDatos data and sets the upper scroll
 * limit `topY`. Update moves the container within `bottomY`..`topY`, following the finger and then
 * gliding on the last frame's speed. `salir` closes the backdrop and switches the camera back.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class ControladorApps : MonoBehaviour {

	public GameObject referenciaTop;
	public GameObject referenciaBottom;
	/// <summary>
	/// Scroll limits for the container's y; `topY` is computed in `inicializar`.
	/// </summary>
	private float topY;
	private float bottomY;
	private float posicionPrimerTouch;
	private float ultimoToque;
	private float posicionContenedorApps;
	/// <summary>
	/// Per-frame y change carried into the glide; positive means the list was moving down.
	/// </summary>
	private float velocidadBloqueApps;
	/// <summary>
	/// The container's y at the end of the previous frame, used to measure `velocidadBloqueApps`.
	/// </summary>
	private float ultimaPosicion;
	
	private GameObject fondoNegro;

	private IList apps;
	private Texture2D[] thumbs;
	
	void OnEnable () {
		if(GameManager.start){
			Camera.main.SendMessage("getApps");
			fondoNegro = Instantiate(Resources.Load("fondoNegro")) as GameObject;
		}
	}
	


	void Start () {
	}
	
	
	/// <summary>
	/// Requires OnEnable to have created `fondoNegro` first, which happens only when
	/// GameManager.start is set.
	/// </summary>
	public void salir () {
		fondoNegro.GetComponent<FondoNegro>().cerrar();
		Camera.main.SendMessage("cambiarCamara", 0);
	}
	
	void Update () {
		// Read on release, as StartAppBackPlugin does, so the same press does not also quit from
		// the title screen that salir shows.
		if(Input.GetKeyUp(KeyCode.Escape) ){
			salir();
		}
		
		
		float resultado = 0;
		float diferencia = 0;
		if(Input.touchCount == 1){
			Touch dedo1 = Input.GetTouch(0);
			
			if(dedo1.phase == TouchPhase.Began){
				RaycastHit2D hit = Physics2D.Raycast( Camera.main.ScreenToWorldPoint(dedo1.position), Vector3.zero );
				// A tap on an app block both starts its button animation and begins a drag.
				if(hit.collider && hit.collider.tag == "BloqueApp"){
					StartCoroutine(boton(hit.collider.gameObject));
				}
				posicionPrimerTouch = Camera.main.ScreenToWorldPoint(dedo1.position).y;
				posicionContenedorApps = transform.position.y;
			}
			else if(dedo1.phase == TouchPhase.Moved){
				float posicionDedo = Camera.main.ScreenToWorldPoint(dedo1.position).y;
				diferencia = posicionDedo - posicionPrimerTouch;
				if(transform.position.y >= bottomY){
					if(transform.position.y <= topY){
						// The drag is absolute: the new y is the start y plus the finger's offset
						// since the touch began, clamped. Example: container at 1.0 with the
						// finger moved up 0.5 gives 1.5, if within the limits.
						resultado = Mathf.Clamp(posicionContenedorApps+diferencia, bottomY, topY);
						transform.position = new Vector3(transform.position.x, resultado, transform.position.z);
						// Measured after clamping, so hitting a limit yields zero speed and no
						// glide past the end.
						velocidadBloqueApps = ultimaPosicion - transform.position.y;
					}
				}
			}
		}else{
			if(velocidadBloqueApps != 0){
				// The speed is capped at 0.6 per frame, then shrinks toward zero by 0.4 per second
				// without changing sign. Example: 0.5 with deltaTime 0.02 becomes 0.492, and y
				// drops by 0.492 this frame.
				velocidadBloqueApps = Mathf.Clamp(velocidadBloqueApps, -0.6f, 0.6f);
				if(velocidadBloqueApps > 0){
					velocidadBloqueApps = velocidadBloqueApps - 0.4f * Time.deltaTime;
					velocidadBloqueApps = Mathf.Clamp(velocidadBloqueApps, 0, 100f);
				}else if(velocidadBloqueApps < 0){
					velocidadBloqueApps = velocidadBloqueApps + 0.4f * Time.deltaTime;
					velocidadBloqueApps = Mathf.Clamp(velocidadBloqueApps, -100, 0);
				}
				if(transform.position.y >= bottomY){
					if(transform.position.y <= topY){
						resultado = Mathf.Clamp(transform.position.y-velocidadBloqueApps, bottomY, topY);
						transform.position = new Vector3(transform.position.x, resultado, transform.position.z);
					}
				}
			}
		}
		// Recorded every frame, whether or not a touch is active, so the next frame's speed is a
		// one-frame difference.
		ultimaPosicion = transform.position.y;
	}
	
	
	/// <summary>
	/// Builds the list one block at a time, waiting half of each block's "bloqueApp" clip before
	/// the next. `thumbs` must have at least as many entries as `apps`.
	/// </summary>
	private IEnumerator inicializar () {
		
		apps = Camera.main.GetComponent<RecuperarDatos>().apps;
		thumbs = Camera.main.GetComponent<RecuperarDatos>().thumbsApps;
		
		// A throwaway block is made only to measure the background sprite's height. Destroy is
		// deferred to the end of the frame, so the bounds can still be read.
		GameObject referencia = Instantiate(Resources.Load("BloqueApp")) as GameObject;
		GameObject fondo = referencia.transform.FindChild("Container").FindChild("fondo").gameObject;
		Destroy(referencia);
		Bounds b = fondo.GetComponent<SpriteRenderer>().bounds;
		Vector3 medidas = b.size;
		Vector3 primeraPosicionBloque = referenciaTop.transform.position;
		float topContenedor = primeraPosicionBloque.y;
		Vector3 segundaPosicionBloque = referenciaBottom.transform.position;
		float dif = topContenedor - segundaPosicionBloque.y;
		
		int i=0;
		
		foreach(IDictionary app in apps)
		{
			GameObject bloque = Instantiate(Resources.Load("BloqueApp")) as GameObject;

			BloqueApp bloqueApp = bloque.AddComponent<BloqueApp>();
			bloqueApp.url = app["url"].ToString();

			bloque.transform.parent = transform.FindChild("ContenedorBloquesApps");

			float posicionBloqueApp = -10;
			// Blocks stack downward from `referenciaTop` by one block height each. Example: height
			// 2 puts block 3 at top − 6.
			float posicionY = referenciaTop.transform.position.y-medidas.y*i;
			Vector3 posicionFinal = new Vector3(posicionBloqueApp, posicionY, bloque.transform.position.z);
			bloque.transform.position = posicionFinal;

			GameObject nombreApp = bloque.transform.FindChild("Container").FindChild("nombreApp").gameObject;
			nombreApp.GetComponent<TextMesh>().text = app["nombre"].ToString();
			GameObject comentarioApp = bloque.transform.FindChild("Container").FindChild("comentarioApp").gameObject;
			comentarioApp.GetComponent<TextMesh>().text = app["comentario"].ToString();
			
			GameObject img = bloque.transform.FindChild("Container").FindChild("imagen").gameObject;
			if(thumbs[i] != null){
				Texture2D textura = thumbs[i];
				Sprite sp = Sprite.Create(textura, new Rect(0, 0, textura.width, textura.height), Vector3.zero, 100);
				
				img.GetComponent<SpriteRenderer>().sprite = sp;
			}
			
			if(i == (apps.Count-1) ){
				// With 5 apps of height 2, this gives topY = 8; subtracting `dif` after the loop
				// (top minus bottom reference) gives, for dif 6, a limit of 2.
				topY = medidas.y*i;
			}
			yield return new WaitForSeconds(bloque.GetComponent<Animation>()["bloqueApp"].length/2);
			i++;
		}
		topY -= dif;
		yield return null;
	}
	
	private IEnumerator boton (GameObject o) {
		o.GetComponent<Animation>().Play("boton");
		yield return new WaitForSeconds(o.GetComponent<Animation>()["boton"].length);
		try {
			// The hit collider sits two levels below the block root (Container, then its child),
			// where BloqueApp was added.
			string url = o.transform.parent.parent.gameObject.GetComponent<BloqueApp>().url;
			Application.OpenURL(url);
		}
		catch(UnityException){}
	}
	
}
