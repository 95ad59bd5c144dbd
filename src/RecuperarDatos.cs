/*
 * Downloads game data from the web server with WWW coroutines and passes it to other modules
 * through SendMessage. The data is categories, a round's questions with their images, the app list
 * with thumbnails, and ads with the first ad's image. Each request sets check and startTime.
 * Update then reports a failure when the timeout passes or a coroutine sets error: it spawns an
 * Error prefab at the current camera position, stops all coroutines and clears categories,
 * questions and apps. A successful load clears check before notifying moduloCategorias or
 * moduloApps. Apps and ads are cached, and their coroutines skip the request once the list is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using mMiniJSON;

public class RecuperarDatos : MonoBehaviour 
{
	public static RecuperarDatos instancia = null;
	public IList categorias, preguntas, apps, ads;
	[HideInInspector]
	public Texture2D[] imagenes;
	[HideInInspector]
	public Texture2D[] thumbsApps;
	public Texture2D thumbAd;
	public GameObject moduloCategorias, moduloApps;
	private float startTime;
	private bool check;
	private bool error;
	/// <summary>
	/// Seconds a request may run before Update reports an error.
	/// </summary>
	private float timeout = 60;
	
	
	void Awake()
	{
		if (instancia == null)
		{
			instancia = this;
		}
	}
	
	void Update()
	{
		if(check)
		{
			// With startTime 12 this fires on the first frame after 72 s; a set error flag fires
			// it at once.
			if(Time.time > startTime + timeout || error)
			{
				Instantiate(Resources.Load("Error"), new Vector3(ControladorCamara.POSICION_ACTUAL, -2, 0) , Quaternion.identity);
				check = false;
				error = false;
				// Stops the pending downloads on this component and clears the cached lists so the
				// next request fetches them again.
				StopAllCoroutines();
				categorias = null;
				preguntas = null;
				apps = null;
			}
		}
	}

	private void inicializar()
	{
		check = false;
		startTime = Time.time;
		error = false;
		// Loaded categories are reused; on first use moduloCategorias gets inicializar only after
		// the download.
		if(categorias == null) {
			StartCoroutine(getCategorias());				
		} else {
			moduloCategorias.SendMessage("inicializar");
		}
	}
	
	IEnumerator getCategorias ()
	{	
		print ("Obteniendo categorias");
		check = true;
		startTime = Time.time;
		WWW s = new WWW(GameManager.urlWebServer + "request/categorias/" + GameManager.paquete);
		yield return s;
		// A literal body of false from the server is treated as an error, the same as a transport
		// failure.
		if (!string.IsNullOrEmpty(s.error) || s.text == "false") {			
			print ("Error obteniendo categorias");
			error = true;
		} else {
			print ("Categorias cargadas con exito!");
			IDictionary objeto = mJson.Deserialize(s.text) as IDictionary;
			categorias = objeto["categorias"] as IList;
			// A placeholder sized to the category count, which getPreguntas later replaces with
			// the round's questions.
			preguntas = new IList[categorias.Count];
			moduloCategorias.SendMessage("inicializar");
			check = false;
		}
	}
	
	IEnumerator getPreguntas()
	{		
		check = true;
		startTime = Time.time;
		string cat = GameManager.categoriaActual;
		// The stored value is a semicolon-separated list sent as preguntas_repetidas, and it is
		// cleared once it has more entries than CANTIDAD_MAXIMA_PREGUNTAS_REPETIDAS; an empty
		// string still splits into one entry.
		string p = PlayerPrefs.GetString("preguntas_" + cat);
		string[] array = p.Split(';');
		if(array.Length > GameManager.CANTIDAD_MAXIMA_PREGUNTAS_REPETIDAS) 
			PlayerPrefs.SetString("preguntas_" + cat, string.Empty);
		p = PlayerPrefs.GetString("preguntas_" + cat);
		WWWForm form = new WWWForm();
		form.AddField("cantidad", GameManager.PREGUNTAS_POR_RONDA);
		form.AddField("preguntas_repetidas", p);
		form.AddField("categoria", cat);
		WWW s = new WWW(GameManager.urlWebServer + "request/preguntas/" + GameManager.paquete, form);
		yield return s;
		if (!string.IsNullOrEmpty(s.error) || s.text == "false") {	
			print ("Error!!!");
			error = true;
			// Falls through to the error test at the end, so comenzarJuego is not sent.
			yield return null;
		} else {
			IDictionary objeto = mJson.Deserialize(s.text) as IDictionary;
			preguntas = objeto["preguntas"] as IList;
			int i = 0;
			// imagenes runs parallel to preguntas: index i holds question i's texture, or null
			// when it has no image.
			imagenes = new Texture2D[preguntas.Count];
			foreach(IDictionary pregunta in preguntas) {
				string img = pregunta["img"].ToString();
				if(img != string.Empty) {				
					string url = GameManager.urlWebServer + "img/" + img;
					s = new WWW(url);
					yield return s;
					if (!string.IsNullOrEmpty(s.error) || s.text == "false") {					
						print ("Error obteniendo la imagen solicitada");
						error = true;
						// Leaves check and error set, so Update reports the failure.
						yield break;
					} else {					
						print ("Imagen cargada con exito");
						imagenes[i] = s.texture;
					}
				} else {
					imagenes[i] = null;
				}
				i++;
			}
			// The server's borrar flag must be a JSON boolean, and when true it clears the stored
			// list for this category.
			bool borrar = (bool) objeto["borrar"];
			if(borrar) {
				PlayerPrefs.SetString("preguntas_" + cat, string.Empty);
				print ("Reinicio PlayerPrefs para la categoria");
			}
			check = false;
		}		
		if(!error) {
			moduloCategorias.SendMessage("comenzarJuego");
		}
	}
	
	IEnumerator getApps ()
	{	
		// Apps already cached are not fetched again.
		if(apps == null) {
			print ("Obteniendo Apps");
			check = true;
			startTime = Time.time;
			WWW s = new WWW(GameManager.urlWebServer + "request/apps");
			yield return s;
			if (!string.IsNullOrEmpty(s.error) || s.text == "false") {			
				print ("Error obteniendo apps");
				error = true;
			} else {
				print ("Apps cargadas con exito!");
				IDictionary objeto = mJson.Deserialize(s.text) as IDictionary;
				apps = objeto["apps"] as IList;
				// thumbsApps is indexed like apps, with null for an app without an image.
				thumbsApps = new Texture2D[apps.Count];
				int i = 0;
				foreach(IDictionary app in apps) {
					string img = app["img"].ToString();
					if(img != string.Empty) {				
						string url = GameManager.urlWebServer + "img/apps/" + img;
						s = new WWW(url);
						yield return s;
						if (!string.IsNullOrEmpty(s.error) || s.text == "false") {					
							print ("Error obteniendo la imagen solicitada");
							error = true;
							yield break;
						} else {					
							print ("Imagen cargada con exito");
							thumbsApps[i] = s.texture;
						}
					} else 
						thumbsApps[i] = null;
					i++;
				}
				moduloApps.SendMessage("inicializar");
				check = false;
			}
			yield return null;
		}
	}
	
	public IEnumerator getAds()
	{
		if(ads == null) {
			print ("Obteniendo Ads");
			check = true;
			startTime = Time.time;
			WWW s = new WWW(GameManager.urlWebServer + "request/ads");
			yield return s;
			if (!string.IsNullOrEmpty(s.error) || s.text == "false") {			
				print ("Error obteniendo apps");
				error = true;
			} else {
				print ("Ads cargadas con exito!");
				IDictionary objeto = mJson.Deserialize(s.text) as IDictionary;
				// When ads is missing or not a list, the coroutine ends without an error and ads
				// stays null, so the next call asks again.
				if(!(objeto["ads"] is IList)) {
					check = false;
					yield break;
				}
				ads = objeto["ads"] as IList;
				thumbAd = new Texture2D(0,0);
				int i = 0;
				// Only ads[0] is shown, so only its image is downloaded into thumbAd.
				foreach(IDictionary ad in ads) {
					if(i > 0) break;
					string img = ad["img"].ToString();
					if(img != string.Empty) {				
						string url = GameManager.urlWebServer + "img/ads/" + img;
						s = new WWW(url);
						yield return s;
						if (!string.IsNullOrEmpty(s.error) || s.text == "false") {					
							print ("Error obteniendo la imagen solicitada");
							error = true;
							// Setting ads back to null lets a later call retry the whole request.
							ads = null;
							yield break;
						} else {					
							print ("Imagen cargada con exito");
							thumbAd = s.texture;
						}
					} else 
						thumbAd = null;
					i++;
				}
				check = false;
				IDictionary p = ads[0] as IDictionary;
				// PlayerPrefs returns 0 for a missing key, so the popup appears until InternalAds
				// stores 1 for this package.
				if(PlayerPrefs.GetInt(p["paquete"].ToString()) == 0) {
					Instantiate(Resources.Load("InternalAds"));
				}
			}			
			yield return null;
		}
	}
}
