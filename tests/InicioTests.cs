/*
 * End-to-end tests of start-up, the promoted-app popup, the more-games screen, server errors and
 * quitting. Each test resets shared static state through Partida.Preparar or Empezar, which empty
 * PlayerPrefs and point WWW_PROXY at the in-process server or a ServidorFalso. It then drives the
 * game with typed lines through Partida.Hacer and reads scene objects, prefs, GameManager fields
 * and Engine.Impreso. A test may swap servers partway through, because WWW reads WWW_PROXY on each
 * request.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class InicioTests
{
	[Fact]
	public void ElSplashCargaMainConPuntajeMonedasPublicidadAnaliticaYPideElLogueo()
	{
		// Preparar deletes every pref, so the score and coins must be set after it for the scene
		// load to pick them up.
		Partida.Preparar();
		PlayerPrefs.SetInt("puntaje", 120);
		PlayerPrefs.SetInt("monedas", 30);
		// With the banner cleared, the banner assertion below passes only if the splash-to-Main
		// path assigns a new one.
		GameManager.bannerView = null;
		Engine.CargarEscena("Splash");
		bool botonJugarAnimado = false;
		// Frames run one at a time so the play button's animation is sampled on each frame. The
		// flag latches with |= because the button is absent early on and the clip may already be
		// over by the end.
		for (int i = 0; i < 150; i++) {
			Engine.Frame();
			GameObject botonJugar = GameObject.Find("BotonJugar");
			botonJugarAnimado |= botonJugar && botonJugar.GetComponent<Animation>()["botonJugar"].normalizedTime > 0;
		}

		Assert.Equal("Main", Application.loadedLevelName);
		Assert.Equal(120, GameManager.puntaje);
		Assert.Equal(30, GameManager.monedas);
		Assert.True(GameManager.bannerView.loaded && GameManager.interstitial.loaded);
		Assert.True(Partida.Impreso("Analytics: Adivina el Cantante_Main"));
		// The intro's clip event pedirLogueo reaches determinarAccion, which fades the play button in.
		Assert.True(botonJugarAnimado);
	}

	[Fact]
	public void DescargarElAnuncioDaSusMonedasAbreElMercadoYNoVuelveAMostrarse()
	{
		// conAnuncio leaves the PAQUETE_AD pref unset, which is the condition for the promoted-app
		// popup to show.
		Partida.Empezar(conAnuncio: true);
		Assert.Equal("Descarga \"Juego de prueba 4\"\ny gana +50 monedas!", Partida.Texto("TextoHeader"));
		Color fondo = GameObject.Find("fondoImg").GetComponent<SpriteRenderer>().color;
		// The colour is compared as an (r, g, b) tuple so alpha plays no part.
		Assert.Equal((1f, 128 / 255f, 0f), (fondo.r, fondo.g, fondo.b));

		// Downloading must open the store page, credit the +50 coins from the ad text and store 1
		// under the package name. Preparar sets that same key to hide the ad.
		Partida.Hacer("tocar BotonDescargarAd", "esperar 1");
		Assert.True(Partida.Impreso("OpenURL: market://details?id=" + Partida.PAQUETE_AD));
		Assert.Equal(50, GameManager.monedas);
		Assert.Equal(1, PlayerPrefs.GetInt(Partida.PAQUETE_AD));
		Assert.False(GameManager.popup);
		Assert.False(Partida.Activo("InternalAds(Clone)"));

		// Cargar keeps the prefs, unlike Empezar, so only the stored package flag keeps the popup
		// away.
		Partida.Cargar();
		Assert.False(Partida.Activo("InternalAds(Clone)"));
	}

	/// <summary>
	/// Builds an ads list with one entry per image, where entry i is "Juego de prueba i" with
	/// package ...juegodeprueba i. For example, ("a.png", "b.png") gives entries 0 and 1, and the
	/// first entry is expected to be the one shown.
	/// </summary>
	private static string Anuncios(params string[] imagenes) => "{\"ads\":[" + string.Join(",", imagenes.Select((img, i) => "{\"nombre\":\"Juego de prueba "
		+ i + "\",\"paquete\":\"com.ejemplo.juegodeprueba" + i + "\",\"monedas\":10,\"color_fondo\":\"0,0,0\",\"img\":\"" + img + "\"}")) + "]}";

	[Fact]
	public void ElAnuncioEsElPrimeroConSuImagenOSinNingunaYSinListaNoHayError()
	{
		using (ServidorFalso servidor = new ServidorFalso(("request/ads", Anuncios("a.png", "b.png")), ("img/ads/a.png", ""), ("img/ads/b.png", ""))) {
			Partida.Empezar(proxy: servidor.Proxy);
			Assert.StartsWith("Descarga \"Juego de prueba 0\"", Partida.Texto("TextoHeader"));
			Assert.Equal("a.png", Partida.Sprite("Img"));
		}
		// An empty img means no image request is made, and the Img object stays inactive.
		using (ServidorFalso servidor = new ServidorFalso(("request/ads", Anuncios("")))) {
			Partida.Empezar(proxy: servidor.Proxy);
			Assert.StartsWith("Descarga \"Juego de prueba 0\"", Partida.Texto("TextoHeader"));
			Assert.False(Partida.Activo("Img"));
		}
		// An ads value of false must raise no error popup, even after 60 seconds of running.
		using (ServidorFalso servidor = new ServidorFalso(("request/ads", "{\"ads\":false}"))) {
			Partida.Empezar(proxy: servidor.Proxy);
			Engine.Correr(60);
			Assert.False(Partida.Activo("Error(Clone)"));
		}
	}

	[Fact]
	public void UnaImagenQueNoLlegaEsUnErrorAunqueSeaLaUltima()
	{
		// No route serves a.png, so its request gets a 404 and the error popup must appear.
		using (ServidorFalso servidor = new ServidorFalso(("request/ads", Anuncios("a.png")))) {
			Partida.Empezar(proxy: servidor.Proxy);
			Assert.True(Partida.Activo("Error(Clone)"));
		}

		// The last app's and the last question's, the levels already downloaded from the real server.
		Partida.Empezar();
		Partida.Hacer("tocar BotonJugar");
		// One app and one question, each with image a.png, which this server does not serve.
		string app = "{\"apps\":[{\"nombre\":\"Juego de prueba 1\",\"comentario\":\"\",\"url\":\"https://example.com/\",\"img\":\"a.png\"}]}";
		string pregunta = "{\"preguntas\":[{\"id\":1,\"pregunta\":\"?\",\"opciones\":[\"a\",\"b\",\"c\",\"d\"],\"respuesta\":\"a\",\"pista\":\"\",\"puntaje\":10,\"img\":\"a.png\"}],\"borrar\":false}";
		// The question route ends in the current package, so it must match GameManager.paquete.
		using (ServidorFalso servidor = new ServidorFalso(("request/apps", app), ("request/preguntas/" + GameManager.paquete, pregunta))) {
			// The switch works mid-game because WWW reads the variable on each request and keeps
			// one client per proxy value.
			System.Environment.SetEnvironmentVariable("WWW_PROXY", servidor.Proxy);
			Partida.Hacer("tocar Categoria1");
			// The error appears at x 10, the categories screen where the tap happened, because the
			// question image fails.
			Assert.Equal(10, GameObject.Find("Error(Clone)").transform.position.x);
			Partida.Hacer("tocar BotonCerrarError", "tocar BotonMasJuegos");
			// The apps screen at x -10 gets its own error when the app image fails.
			Assert.Equal(-10, GameObject.Find("Error(Clone)").transform.position.x);
		}
	}

	[Fact]
	public void MientrasElAnuncioEstaAbiertoLaPresentacionNoTomaToquesYCerrarloLosDevuelve()
	{
		// While the ad is open, the play tap is ignored and the camera stays at 0.
		Partida.Empezar(conAnuncio: true);
		Partida.Hacer("tocar BotonJugar");
		Assert.Equal(0, ControladorCamara.POSICION_ACTUAL);

		Partida.Hacer("tocar BotonCerrarAd", "tocar BotonJugar");
		Assert.False(Partida.Activo("InternalAds(Clone)"));
		Assert.Equal(10, ControladorCamara.POSICION_ACTUAL);
	}

	[Fact]
	public void MasJuegosMuestraLasAppsSeDesplazaEnSusLimitesAbreSuUrlYVuelve()
	{
		Partida.Empezar();
		Partida.Hacer("tocar BotonMasJuegos", "esperar 1");
		Assert.Equal(-10, Camera.main.transform.position.x);
		string[] nombres = Engine.Activos().Where(g => g.name == "nombreApp").Select(g => g.GetComponent<TextMesh>().text).ToArray();
		Assert.Equal(new[] { "Juego de prueba 1", "Juego de prueba 2", "Juego de prueba 3" }, nombres);
		Assert.Equal("Otro juego inventado, sin tienda real", Engine.Activos().Where(g => g.name == "comentarioApp").ElementAt(1).GetComponent<TextMesh>().text);

		Transform apps = GameObject.Find("Apps").transform;
		// A small drag moves the list within range, and a large negative drag is held at 0.
		Partida.Hacer("arrastrar Apps 1");
		Assert.InRange(apps.position.y, 1, 2);
		Partida.Hacer("arrastrar Apps -9");
		Assert.Equal(0, apps.position.y);

		// Tapping an app's background must open that app's URL.
		Partida.Hacer("tocar Container/fondo");
		Assert.Contains(Engine.Impreso, l => l.StartsWith("OpenURL: https://example.com/"));

		// Escape here goes back to the title screen without quitting.
		Partida.Hacer("tecla Escape");
		Assert.Equal(0, ControladorCamara.POSICION_ACTUAL);
		Assert.False(Engine.Salir);
		// Downloaded once: the blocks of the first visit stay.
		Partida.Hacer("tocar BotonMasJuegos", "esperar 1");
		// A second visit reuses the three blocks, and the download message was printed exactly
		// once.
		Assert.Equal(3, Object.FindObjectsOfType(typeof(BloqueApp)).Length);
		Assert.Single(Engine.Impreso, "Obteniendo Apps");
		Partida.Hacer("tocar BotonNavegacion/boton");
		Assert.Equal(0, ControladorCamara.POSICION_ACTUAL);
	}

	[Fact]
	public void SinServidorElErrorApareceEnLaPantallaActualYSuBotonVuelveAlInicio()
	{
		// Every request through this proxy is expected to fail, which the game reports as an
		// error.
		Partida.Empezar(proxy: "http://127.0.0.1:1");
		// The error appears on the screen in view: the title at 0, then the apps screen at -10.
		Assert.Equal(0, GameObject.Find("Error(Clone)").transform.position.x);
		Partida.Hacer("tocar BotonCerrarError", "tocar BotonMasJuegos");
		Assert.Equal(-10, GameObject.Find("Error(Clone)").transform.position.x);

		// Closing this error goes back to the title screen and removes the error.
		Partida.Hacer("tocar BotonCerrarError");
		Assert.Equal(0, ControladorCamara.POSICION_ACTUAL);
		Assert.False(Partida.Activo("Error(Clone)"));
	}

	[Fact]
	public void UnaRespuestaFalseDelServidorTambienEsUnError()
	{
		Partida.Empezar();
		GameManager.paquete = "com.otro.juego";
		// Re-sending inicializar repeats the start-up request with the changed package.
		Camera.main.SendMessage("inicializar");
		Engine.Correr(0.2f);
		Assert.True(Partida.Activo("Error(Clone)"));

		Partida.Empezar();
		Partida.Hacer("tocar BotonJugar");
		GameManager.paquete = "com.otro.juego";
		Partida.Hacer("tocar Categoria1");
		Assert.True(Partida.Activo("Error(Clone)"));
	}

	[Fact]
	public void EnElInicioEscapeYElBotonDeNavegacionCierranElJuego()
	{
		// On the title screen, Escape quits, which sets Engine.Salir and prints "Quit".
		Partida.Empezar();
		Partida.Hacer("tecla Escape");
		Assert.True(Engine.Salir && Partida.Impreso("Quit"));

		Partida.Empezar();
		Partida.Hacer("tocar BotonNavegacion/boton");
		Assert.True(Engine.Salir);
	}
}
