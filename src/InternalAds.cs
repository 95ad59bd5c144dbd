/*
 * Shows a popup for the first ad that RecuperarDatos loaded and lets the player download the
 * advertised app or close it. Awake registers the instance and finds the child objects. Start
 * raises GameManager.popup, which makes HeaderPrincipal ignore taps, then inicializar sets the
 * background color, thumbnail and header text. Taps on objects named BotonDescargarAd or
 * BotonCerrarAd start coroutines that play the opening animation backwards, close the dimming
 * background, clear the popup flag and destroy the popup. The download path also opens the store
 * page, credits coins and marks the package in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using mMiniJSON;

public class InternalAds : MonoBehaviour 
{
	public static InternalAds instancia = null;
	private GameObject _fondoNegro, _fondoGeneral, _img, _header, _textoHeader, _cantidadMonedas, _boton, _textoBoton;
	private bool _botonApretado;
	private IDictionary objeto;
	// Use this for initialization
	void Awake()
	{
		// Only the first instance is stored in instancia; later ones still run but are not
		// registered.
		if(instancia == null)
			instancia = this;
		_fondoGeneral = transform.FindChild("fondoImg").gameObject;
		_img = transform.FindChild("Img").gameObject;
		_header = transform.FindChild("Header").gameObject;
		_textoHeader = _header.transform.FindChild("TextoHeader").gameObject;
		_cantidadMonedas = _header.transform.FindChild("Monedas").gameObject;
	}

	void Start()
	{
		GameManager.popup = true;
		// Header text is drawn on the SuperGUI layer at order 80, above the dimming background at
		// order 50.
		_textoHeader.GetComponent<Renderer>().sortingLayerName = "SuperGUI";
		_textoHeader.GetComponent<Renderer>().sortingOrder = 80;
		_img.SetActive(false);
		inicializar();
	}
	
	public void inicializar()
	{
		// Requires RecuperarDatos.ads with at least one entry, and thumbAd loaded (null for an ad
		// without an image). getAds only instantiates this popup after both are set.
		objeto = (IDictionary) RecuperarDatos.instancia.ads[0];
		
		_fondoNegro = (GameObject) Instantiate(Resources.Load("fondoNegro"));
		_fondoNegro.GetComponent<Renderer>().sortingLayerName = "SuperGUI";
		_fondoNegro.GetComponent<Renderer>().sortingOrder = 50;
		// color_fondo must hold three comma-separated 0-255 integers: "255,128,0" gives about 1.0,
		// 0.502 and 0.
		string[] colorFondo = objeto["color_fondo"].ToString().Split(',');
		float red = int.Parse(colorFondo[0])/255.0f;
		float green = int.Parse(colorFondo[1])/255.0f;
		float blue = int.Parse(colorFondo[2])/255.0f;
		_fondoGeneral.GetComponent<SpriteRenderer>().color = new Color(red, green, blue, 1.0f);
		
		Texture2D Thumbnail = RecuperarDatos.instancia.thumbAd;
		// An ad without an image (thumbAd null) shows none.
		if(Thumbnail != null) {
			// The pivot is the bottom-left corner at 50 pixels per world unit, so a 200-pixel-wide
			// image spans 4 units.
			Sprite s = Sprite.Create( Thumbnail, new Rect(0.0f, 0.0f, Thumbnail.width, Thumbnail.height), Vector3.zero, 50.0f );		
			_img.GetComponent<SpriteRenderer>().sprite = s;
			_img.SetActive(true);
		}
		
		_textoHeader.GetComponent<TextMesh>().text = "Descarga \"" + objeto["nombre"].ToString() + "\"\n" + 
													 "y gana +" + objeto["monedas"].ToString() + " monedas!";
	}
	
	void Update()
	{
		if(Input.touchCount == 1)
		{
			Touch touch = Input.GetTouch(0);
			RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint(touch.position), Vector2.zero);
			if (hit.collider) {
				GameObject o = hit.collider.gameObject;
				// _botonApretado blocks a second tap while a closing coroutine runs.
				if(touch.phase == TouchPhase.Began && !_botonApretado)
				switch(o.name) {
					case "BotonDescargarAd":
						StartCoroutine(descargarApp());
						break;
					case "BotonCerrarAd":
						StartCoroutine(cerrarAd());
						break;
				}			
			}
		}
	}
	
	IEnumerator descargarApp() 
	{
		_botonApretado = true;
		// The market scheme opens the store listing for the ad's package.
		string url = "market://details?id=" + objeto["paquete"].ToString();
		try
		{
			Application.OpenURL(url);
		}
		catch(UnityException)
		{   
			
		}
		yield return new WaitForSeconds(1);
		// Speed -1 starting from normalized time 1 plays the opening animation backwards, closing
		// the popup.
		GetComponent<Animation>()["abrirAd"].speed = -1;
		GetComponent<Animation>()["abrirAd"].normalizedTime = 1f;
		GetComponent<Animation>().Play("abrirAd");
		
		_fondoNegro.GetComponent<FondoNegro>().cerrar();
		yield return new WaitForSeconds(GetComponent<Animation>()["abrirAd"].length);
		// Coins from the ad's monedas field are credited after the animation, based on the tap
		// alone.
		GameManager.monedas += int.Parse(objeto["monedas"].ToString());
		// Setting the package key to 1 makes getAds skip this ad's popup from then on.
		PlayerPrefs.SetInt(objeto["paquete"].ToString(), 1);
		_botonApretado = false;
		GameManager.popup = false;
		Destroy(this.gameObject);
	}
	
	IEnumerator cerrarAd()
	{
		_botonApretado = true;
		GetComponent<Animation>()["abrirAd"].speed = -1;
		GetComponent<Animation>()["abrirAd"].normalizedTime = 1f;
		GetComponent<Animation>().Play("abrirAd");
		
		_fondoNegro.GetComponent<FondoNegro>().cerrar();
		yield return new WaitForSeconds(GetComponent<Animation>()["abrirAd"].length);
		GameManager.popup = false;
		Destroy(this.gameObject);
	}
}
