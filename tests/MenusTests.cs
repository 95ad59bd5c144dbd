/*
 * Tests of Play Games sign-in, the pause popup and its settings, the achievements and leaderboard
 * warnings, the sound toggles, the music clips, the header layout and sharing. EmpezarSinLogueo
 * stores aceptaLogueo 0 between Preparar and the scene load. Start-up then skips signing in, and
 * the tests drive the login button themselves.
 */
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class MenusTests
{
	private const string LOGIN = "BotonLogin/boton";

	/// <summary>
	/// The pref must be written after Preparar, which deletes all prefs, and before Cargar, which
	/// runs start-up.
	/// </summary>
	private static void EmpezarSinLogueo()
	{
		Partida.Preparar();
		PlayerPrefs.SetInt("aceptaLogueo", 0);
		Partida.Cargar();
	}

	[Fact]
	public void ElBotonDeLogueoEntraConPlayGamesYUnSegundoToqueSale()
	{
		EmpezarSinLogueo();
		Assert.False(GameManager.logueado);
		Partida.Hacer("tocar " + LOGIN);
		// The wait message shows straight after the tap, and the result shows after a second.
		Assert.Equal("Por favor espere...", Partida.Texto("TextoEstado"));
		Partida.Hacer("esperar 1");
		Assert.Equal("Perfecto!", Partida.Texto("TextoEstado"));
		Assert.True(GameManager.logueado);
		Assert.Equal(("logout", 1), (Partida.Sprite(LOGIN), PlayerPrefs.GetInt("aceptaLogueo")));

		// A second tap signs out, shows the login sprite and stores aceptaLogueo 0.
		Partida.Hacer("tocar " + LOGIN);
		Assert.False(GameManager.logueado);
		Assert.Equal(("login", 0), (Partida.Sprite(LOGIN), PlayerPrefs.GetInt("aceptaLogueo")));
	}

	[Fact]
	public void UnLogueoRechazadoLimpiaElEstadoYGuardaCero()
	{
		EmpezarSinLogueo();
		// The refusal is set after load, and aceptaLogueo is set to 1 only to show that a refused
		// sign-in writes 0 back.
		PlayGamesPlatform.SignInRefused = true;
		PlayerPrefs.SetInt("aceptaLogueo", 1);
		Partida.Hacer("tocar " + LOGIN, "esperar 1");
		Assert.Equal("", Partida.Texto("TextoEstado"));
		Assert.Equal((false, 0), (GameManager.logueado, PlayerPrefs.GetInt("aceptaLogueo")));
	}

	[Fact]
	public void AlIniciarEntraSoloSiElJugadorLoAceptoAntes()
	{
		Partida.Empezar();
		Assert.True(GameManager.logueado);
		EmpezarSinLogueo();
		Assert.False(GameManager.logueado);
	}

	[Fact]
	public void LaPausaSeAbreUnaVezYSusBloquesCambianLosAjustes()
	{
		Partida.Empezar();
		// Tapping settings twice must still give a single pause popup, placed on the current
		// screen at x 10 and blocking clicks.
		Partida.Hacer("tocar BotonJugar", "tocar BotonSettings", "tocar BotonSettings");
		Assert.Single(GameObject.FindGameObjectsWithTag("PopupSettings"));
		Assert.Equal(10, GameObject.Find("Pausa(Clone)").transform.position.x);
		Assert.False(GameManager.clickHabilitado);

		// Each block switches its setting off. The rate block opens the game's store page instead.
		Partida.Hacer("tocar bloqueSonidos", "tocar bloqueMusica", "tocar bloqueVibracion", "tocar bloqueRate");
		Assert.Equal((0, 0, 0), (GameManager.sonidos, GameManager.musica, GameManager.vibracion));
		Assert.Equal((0, 0, 0), (PlayerPrefs.GetInt("sonidos"), PlayerPrefs.GetInt("musica"), PlayerPrefs.GetInt("vibracion")));
		// An off block is drawn at half alpha, and tapping it again restores full alpha.
		Assert.Equal(0.5f, GameObject.Find("bloqueMusica").GetComponent<Renderer>().material.color.a);
		Assert.False(GameObject.Find("Musica").GetComponent<AudioSource>().isPlaying);
		Assert.True(Partida.Impreso("OpenURL: market://details?id=com.AdivinaElCantante"));
		Partida.Hacer("tocar bloqueMusica");
		Assert.Equal(1f, GameObject.Find("bloqueMusica").GetComponent<Renderer>().material.color.a);

		// The menu block returns to the title screen, closes the pause popup and enables clicks
		// again.
		Partida.Hacer("tocar bloqueMenu");
		Assert.Equal(0, ControladorCamara.POSICION_ACTUAL);
		Assert.False(Partida.Activo("Pausa(Clone)"));
		Assert.True(GameManager.clickHabilitado && !GameManager.popup);
	}

	[Fact]
	public void LogrosYTablaPidenEstarLogueadoYSinoAvisan()
	{
		EmpezarSinLogueo();
		Partida.Hacer("tocar BotonSettings", "tocar bloqueLogros");
		// The warning clears itself after three seconds.
		Assert.StartsWith("Para poder ver tus logros", Partida.Texto("Aviso"));
		Partida.Hacer("esperar 3");
		Assert.Equal("", Partida.Texto("Aviso"));
		Partida.Hacer("tocar bloqueClasificacion");
		Assert.StartsWith("Para poder ver la tabla", Partida.Texto("Aviso"));
		Partida.Hacer("tocar botonCerrarPausa");
		Assert.False(Partida.Activo("Pausa(Clone)"));

		// Once signed in, both blocks reach Play Games instead of warning.
		Partida.Hacer("tocar " + LOGIN, "esperar 1", "tocar BotonSettings", "tocar bloqueLogros", "tocar bloqueClasificacion");
		Assert.True(Partida.Impreso("Play Games: logros") && Partida.Impreso("Play Games: tabla LEADERBOARD_ID"));
	}

	[Fact]
	public void LosBotonesDeSonidoEmpiezanEncendidosCambianSuAjusteYNoConUnPopup()
	{
		Partida.Empezar();
		Assert.Equal(("musicaOn", 1), (Partida.Sprite("botonMusicaOn"), PlayerPrefs.GetInt("musica")));
		Partida.Hacer("tocar botonMusicaOn", "tocar botonVibracionOn");
		Assert.Equal(("musicaOff", "vibracionOff"), (Partida.Sprite("botonMusicaOn"), Partida.Sprite("botonVibracionOn")));
		Assert.Equal((0, 0, 0), (GameManager.musica, PlayerPrefs.GetInt("musica"), GameManager.vibracion));

		// With the pause popup open, the title screen's sound button does not toggle: the sprite
		// and setting stay on.
		Partida.Hacer("tocar BotonSettings", "tocar botonSonidosOn");
		Assert.Equal(("sonidosOn", 1), (Partida.Sprite("botonSonidosOn"), GameManager.sonidos));
	}

	[Fact]
	public void LaMusicaSigueAlAjusteYCambiaEnLaRonda()
	{
		Partida.Empezar();
		AudioSource musica = GameObject.Find("Musica").GetComponent<AudioSource>();
		Assert.Equal(("musicaPresentacion", true), (musica.clip.name, musica.isPlaying));
		Partida.Hacer("tocar botonMusicaOn");
		Assert.False(musica.isPlaying);
		Partida.Hacer("tocar botonMusicaOn");
		Assert.True(musica.isPlaying);

		Partida.Jugar();
		// Only the prefix is checked because the round's clip name may vary.
		Assert.StartsWith("musicaJuego", musica.clip.name);
		Assert.True(musica.isPlaying);
		Partida.Hacer("tecla Escape", "tocar botonSalir", "tocar BotonNavegacion/boton");
		Assert.Equal(("musicaPresentacion", true), (musica.clip.name, musica.isPlaying));
	}

	[Fact]
	public void ElHeaderOcupaElAnchoNavegaSegunLaPantallaYComparte()
	{
		Partida.Empezar();
		// The background's width is expected to be 10 × 800/480, about 16.667, for the screen's
		// aspect.
		Assert.Equal(800 / 480f * 10, GameObject.Find("fondo").GetComponent<Renderer>().bounds.size.x, 3);
		Vector3 navegacion = Program.Buscar("BotonNavegacion/boton").transform.position, login = Program.Buscar(LOGIN).transform.position;
		Assert.True(navegacion.x < -6 && login.x > 6);
		Assert.Equal("salir", Partida.Sprite("BotonNavegacion/boton"));
		Partida.Hacer("tocar BotonJugar");
		Assert.Equal("volver", Partida.Sprite("BotonNavegacion/boton"));
		// The navigation button moves with the camera, keeping its offset on the categories screen
		// at x 10.
		Assert.Equal(navegacion.x + 10, Program.Buscar("BotonNavegacion/boton").transform.position.x, 3);

		Partida.Hacer("tocar BotonShare/boton");
		Assert.Contains(Engine.Impreso, l => l.StartsWith("Android: [android.intent.action.CHOOSER")
			&& l.Contains("android.intent.action.SEND text/plain android.intent.extra.SUBJECT=" + GameManager.NOMBRE_JUEGO
			+ " android.intent.extra.TEXT=Descarga gratis la aplicacion en : https://play.google.com/store/apps/details?id=" + GameManager.paquete + "]"));
	}
}
