/*
 * Holds game-wide state in public static fields, many of which the other controllers read and
 * write: settings, score, coins, the current question, help counters, and the login, popup and
 * click flags, plus the ad objects. Awake resets per-session values and loads puntaje, clamped to
 * 0–1,000,000, and monedas from PlayerPrefs. Start begins loading an interstitial. guardarPuntaje
 * writes score and coins back, crearBanner and destruirBanner manage the bottom banner, and
 * checkFontSize scales every GUIText by screen width.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds.Api;


public class GameManager : MonoBehaviour {

	//TIEMPOS DE DURACION
	public const int DURACION_CARTEL = 2;
	public const int PREGUNTAS_POR_RONDA = 10;
	public const int CANTIDAD_MAXIMA_PREGUNTAS_REPETIDAS = 300;
	
	//PORCENTAJE REQUERIDO PARA APROBAR
	public const int PORCENTAJE_REQUERIDO = 70;
	
	//PUNTAJE
	public const int MONEDAS_POR_PREGUNTA = 10;

	public const string NOMBRE_JUEGO = "Adivina el Cantante";

	//SETTINGS
	public static int vibracion;
	public static int musica;
	public static int sonidos;
	
	//GLOBALS
	public static int puntaje;
	public static int monedas;
	/// <summary>
	/// Holds four answer options.
	/// </summary>
	public static string[] opciones = new string[4];
	public static int numeroPregunta;
	public static string preguntaActual;
	public static string respuestaCorrecta;
	public static int tiempoRespuesta;
	public static string pista;
	
	public static int respuestasCorrectas;
	
	//AYUDAS
	public static int ayudaPista;
	public static int ayuda50;
	public static int ayudaComodin;

	public static string urlWebServer;
	
	/// <summary>
	/// ControladorPresentacion.OnEnable restarts its music and header only once this is true.
	/// </summary>
	public static bool start = false;
	public static bool jugando = false;
	
	public static string puntajePregunta;
	public static string imagenPregunta;
	public static string urlAndroidStore;
	
	public static string nombreJuego;
	public static string urlFacebook;
	
	public static string paquete;
	public static string categoriaActual;
	public static string nombreCategoriaActual;
	
	public static bool logueado;
	
	/// <summary>
	/// Popups set this false while open, and set it back to true when they close.
	/// </summary>
	public static bool clickHabilitado;
	/// <summary>
	/// True while a popup is open; the title screen ignores touches while it is set.
	/// </summary>
	public static bool popup;
	
	public static bool videoHabilitado;
	
	public static BannerView bannerView;
	public static InterstitialAd interstitial;

	public static int indiceCategoria;

	void Awake()
	{

		videoHabilitado = true;
		
		//INICIALIZO DATOS DEL JUEGO
		urlFacebook = "fb://page/FACEBOOK_PAGE_ID";
		nombreJuego = "\"Adivina el Cantante\"";
		urlWebServer = "http://www.zalrovan.example/apps/paneltrivia/";
		paquete = "com.zalrovan.AdivinaElCantante";
        urlAndroidStore = "market://details?id=com.AdivinaElCantante";
		
		start = false;
		categoriaActual = string.Empty;
		
		numeroPregunta = 0;
		respuestasCorrectas = 0;
		// The score is clamped to 0..1,000,000 on load; coins are loaded without a limit.
		puntaje = Mathf.Clamp( PlayerPrefs.GetInt("puntaje") , 0 , 1000000);
		monedas = PlayerPrefs.GetInt("monedas");
		
		// Every session starts signed out; ControladorLogin sets this after authentication
		// succeeds.
		logueado = false;
		clickHabilitado = true;
	}
	
	void Start()
	{
		jugando = false;
		StartCoroutine(crearIntersticial());
	}
	
	IEnumerator crearIntersticial(){
		interstitial = new InterstitialAd("ADMOB_INTERSTITIAL_AD_UNIT_ID");
		
		AdRequest request = new AdRequest.Builder().Build();
		// This only starts the load; nothing here shows the ad.
		interstitial.LoadAd(request);

		yield return null;
	}
	
	
	public static void guardarPuntaje()
	{
		// Uses the same clamp as Awake, so a saved score never leaves 0..1,000,000.
		PlayerPrefs.SetInt("puntaje", Mathf.Clamp(puntaje,0,1000000) );
		PlayerPrefs.SetInt("monedas", monedas);
	}
	
	public static void crearBanner(){
		bannerView = new BannerView("ADMOB_BANNER_AD_UNIT_ID", AdSize.SmartBanner, AdPosition.Bottom);
		AdRequest request = new AdRequest.Builder().Build();
		bannerView.LoadAd(request);
	}
	
	public static void destruirBanner(){

		// In the editor the banner is left alone.
		if(!Application.isEditor){
			bannerView.Destroy();
		}
		
	}
	
	public static void checkFontSize(){
		
		GUIText[] giArray = (GUIText[]) FindObjectsOfType(typeof(GUIText));
		
		foreach(GUIText gui in giArray){
		    
			int fontbase = gui.fontSize;
			
		    // The base width is 800 pixels, and multiplying before the integer division keeps
		    // precision. At width 1600, size 20 becomes 40; at width 1080, 21600 / 800 gives 27.
		    int fontscale = Screen.width * fontbase / 800;
		    gui.fontSize = fontscale;
		}
	}
}
