/*
 * Tests of the question rounds: downloading the levels once, scoring and saving, the list of
 * served questions, the helps, the streak bonus, the store and the exit popup. Partida.Jugar goes
 * from the title screen through a category into its round. Partida.Responder picks the right or
 * wrong block by comparing it with GameManager.respuestaCorrecta, taps it, and waits until the
 * next question is in place. GameManager and ControladorBonus are static, so each test starts from
 * Partida.Empezar or Preparar.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class JuegoTests
{
	[Fact]
	public void LosNivelesSeDescarganUnaVezYUnoAbiertoEmpiezaLaRonda()
	{
		Partida.Empezar();
		// Space on the title screen must act like the play button, moving to x 10 with three
		// category names.
		Partida.Hacer("tecla Space", "esperar 1");
		Assert.Equal(10, ControladorCamara.POSICION_ACTUAL);
		Assert.Equal(new[] { "Pop Latino", "Rock en Español", "Baladas" }, Engine.Activos().Where(g => g.name == "Nombre").Select(g => g.GetComponent<TextMesh>().text));
		// Going back and playing again must not download again, so "Obteniendo categorias" appears
		// once.
		Partida.Hacer("tocar BotonNavegacion/boton", "tocar BotonJugar");
		Assert.Single(Engine.Impreso, "Obteniendo categorias");
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("BloqueCategoria").Length);

		// Categoria3 leaves the camera at 10, so it does not start a round.
		Partida.Hacer("tocar Categoria3", "esperar 1");
		Assert.Equal(10, ControladorCamara.POSICION_ACTUAL);

		Partida.Hacer("tocar Categoria2", "esperar 1");
		Assert.Equal(20, ControladorCamara.POSICION_ACTUAL);
		// The category id "2" maps to index 1, with the name taken from the downloaded levels.
		Assert.Equal(("2", "Rock en Español", 1), (GameManager.categoriaActual, GameManager.nombreCategoriaActual, GameManager.indiceCategoria));
		Assert.Equal(GameManager.preguntaActual, Partida.Texto("TextoPregunta"));
		Assert.Equal(GameManager.opciones, Engine.Activos().Where(g => g.name == "Opcion").Select(g => g.GetComponent<GUIText>().text));
	}

	[Fact]
	public void UnaRondaSumaLasCorrectasGuardaYMuestraElResultado()
	{
		Partida.Empezar();
		// The hint count is set before the round and must be unchanged after it, since no help is
		// used.
		PlayerPrefs.SetInt("ayuda_pista", 4);
		Partida.Jugar();
		int puntaje = 0;
		// Seven right out of ten, which gives the "7/10" below and no streak of five.
		bool[] respuestas = { true, true, true, false, true, true, true, false, true, false };
		foreach (bool bien in respuestas) {
			// Only a question that has an image is checked, and its sprite must carry the image's
			// name.
			if (GameManager.imagenPregunta != "") Assert.Equal(GameManager.imagenPregunta, GameObject.Find("ImagenPregunta").GetComponent<SpriteRenderer>().sprite.name);
			if (bien) puntaje += int.Parse(GameManager.puntajePregunta);
			Partida.Responder(bien);
			// The streak counter must be positive after a right answer and 0 after a wrong one.
			Assert.Equal(bien ? 1 : 0, System.Math.Sign(ControladorBonus.contador));
		}

		Assert.Equal("7/10\nPuntaje: " + puntaje, Partida.Texto("CartelAccion"));
		// From empty prefs, the saved score equals the sum of the right answers' points, and the
		// coins come to 70.
		Assert.Equal((puntaje, 70, 4), (PlayerPrefs.GetInt("puntaje"), PlayerPrefs.GetInt("monedas"), PlayerPrefs.GetInt("ayuda_pista")));
		// The ids served this round are appended in order, each followed by a semicolon.
		Assert.Equal("1;2;3;4;5;6;7;8;9;10;", PlayerPrefs.GetString("preguntas_1"));
		// Two seconds after the result, the game returns to the categories at x 10.
		Partida.Hacer("esperar 2");
		Assert.Equal(10, ControladorCamara.POSICION_ACTUAL);
		Assert.True(Partida.Activo("ContenedorHeaderPrincipal"));
	}

	[Fact]
	public void LaSiguienteRondaPideOtrasPreguntasYElBorrarDelServidorLimpiaLaLista()
	{
		Partida.Empezar();
		// With questions 1 to 4 already served, the list holds only "5;" once the round starts.
		PlayerPrefs.SetString("preguntas_1", "1;2;3;4;");
		Partida.Jugar();
		Assert.Equal("5;", PlayerPrefs.GetString("preguntas_1"));

		// Only 2 of 12 not yet served: the server serves from all and answers borrar.
		PlayerPrefs.SetString("preguntas_1", "1;2;3;4;5;6;7;8;9;10;");
		// Out through the exit popup and back into the category: the list that had 1 to 10 now
		// holds only "11;".
		Partida.Hacer("tecla Escape", "tocar botonSalir", "tocar Categoria1", "esperar 1");
		Assert.Equal("11;", PlayerPrefs.GetString("preguntas_1"));
	}

	[Fact]
	public void LasAyudasGastanUnaYQuedanBloqueadasHastaLaSiguientePregunta()
	{
		Partida.Empezar();
		PlayerPrefs.SetInt("ayuda_pista", 1);
		PlayerPrefs.SetInt("ayuda_50", 1);
		PlayerPrefs.SetInt("ayuda_comodin", 1);
		Partida.Jugar();

		// Using the hint shows GameManager.pista and brings its counter down to 0.
		Partida.Hacer("tocar Pistas");
		Assert.Equal(GameManager.pista, Partida.Texto("TextoPista"));
		Assert.Equal("0", Partida.Texto("Pistas/Circulo/CantidadVariable"));
		// 50/50 tapped on the same question does nothing: all four answers remain, since helps
		// lock until the next question.
		Partida.Hacer("tocar 50/50", "esperar 1");
		Assert.Equal(4, GameObject.FindGameObjectsWithTag("BloqueRespuesta").Length);

		Partida.Responder(false);
		Assert.False(Partida.Activo("BloqueTextoPista"));
		// On the new question, 50/50 removes two answers, keeps the right one and uses up its
		// single charge.
		Partida.Hacer("tocar 50/50", "esperar 1");
		GameObject[] quedan = GameObject.FindGameObjectsWithTag("BloqueRespuesta");
		Assert.Equal(2, quedan.Length);
		Assert.Contains(quedan, b => b.GetComponent<BloqueRespuesta>().textoRespuesta == GameManager.respuestaCorrecta);
		Assert.Equal(0, GameManager.ayuda50);

		Partida.Responder(false);
		// The wildcard answers the question correctly, counting one right answer and using up its
		// charge.
		Partida.Hacer("tocar Comodin");
		Assert.Equal("Correcto!", Partida.Texto("CartelAccion"));
		Assert.Equal((1, 0), (GameManager.respuestasCorrectas, GameManager.ayudaComodin));

		// At 0 a help is off and plays the error sound.
		Partida.Hacer("esperar 2", "tocar Pistas");
		// A help at 0 only plays the error sound, and the hint box stays hidden.
		Assert.True(Partida.Impreso("Sonido: error"));
		Assert.False(Partida.Activo("BloqueTextoPista"));
	}

	[Fact]
	public void CincoSeguidasDanElBonusYDiezElMegaMientrasLasRespuestasSeOcultan()
	{
		Partida.Empezar();
		Partida.Jugar();
		for (int i = 0; i < 4; i++) Partida.Responder(true);
		// Score and question points are taken before the fifth right answer so the bonus can be
		// measured.
		int puntaje = GameManager.puntaje, puntajePregunta = int.Parse(GameManager.puntajePregunta);
		// A wait of "0" makes the bonus checkable before it goes away. At 10 points a question,
		// the score grows by 60: the question's own 10 plus the bonus of 5×10.
		Partida.Responder(true, "0");
		Assert.Equal(("X5", "+" + 5 * puntajePregunta), (Partida.Texto("cantidadBonus"), Partida.Texto("cantidadPuntaje")));
		Assert.Equal(puntaje + 6 * puntajePregunta, GameManager.puntaje);
		// The answer blocks are hidden while the bonus shows.
		Assert.Empty(GameObject.FindGameObjectsWithTag("BloqueRespuesta"));

		// After 4.2 seconds the bonus is gone and question 5 has its four answers.
		Partida.Hacer("esperar 4.2");
		Assert.False(Partida.Activo("Bonus(Clone)"));
		Assert.Equal((5, 4), (GameManager.numeroPregunta, GameObject.FindGameObjectsWithTag("BloqueRespuesta").Length));
		// Five more right answers in a row reach ten, which shows X10.
		for (int i = 0; i < 4; i++) Partida.Responder(true);
		Partida.Responder(true, "0");
		Assert.Equal("X10", Partida.Texto("cantidadBonus"));
	}

	[Fact]
	public void UnaIncorrectaCortaLaRachaYNoHayBonus()
	{
		Partida.Empezar();
		Partida.Jugar();
		foreach (bool bien in new[] { true, true, true, true, false, true }) Partida.Responder(bien);
		// The wrong answer resets the streak, so the last right answer leaves it at 1.
		Assert.Equal(1, ControladorBonus.contador);
		Assert.DoesNotContain(Engine.Activos(), g => g.name == "Bonus(Clone)");
	}

	[Fact]
	public void LaTiendaCanjeaAyudasConLasMonedasYAlCerrarVuelveLaRonda()
	{
		Partida.Preparar();
		PlayerPrefs.SetInt("monedas", 45);
		Partida.Cargar();
		Partida.Jugar();
		Partida.Hacer("tocar BannerStore");
		Assert.Equal("Disponible : 45", Partida.Texto("saldoDisponible"));
		Assert.False(Partida.Activo("CartelAccion"));

		// Redeeming hints with 45 coins leaves 15 and sets the hint count to 3, so the pack costs
		// 30.
		Partida.Hacer("tocar BloquePistas/BotonCanjear");
		Assert.Equal((3, 15), (GameManager.ayudaPista, GameManager.monedas));
		Assert.Equal("Disponible : 15", Partida.Texto("saldoDisponible"));
		// The wildcard is then too dear for 15 coins: a message shows and the count stays 0.
		Partida.Hacer("esperar 2", "tocar BloqueComodin/BotonCanjear");
		Assert.Equal("No tienes suficientes monedas", Partida.Texto("mensaje"));
		Assert.Equal(0, GameManager.ayudaComodin);

		// Escape closes the store and clears popup, bringing back the round's sign, the settings
		// button and the new hint count.
		Partida.Hacer("tecla Escape");
		Assert.False(Partida.Activo("Store(Clone)") || GameManager.popup);
		Assert.True(Partida.Activo("CartelAccion") && Partida.Activo("BotonSettings"));
		Assert.Equal("3", Partida.Texto("Pistas/Circulo/CantidadVariable"));
		Partida.Responder(true);
		Assert.Equal(1, GameManager.respuestasCorrectas);
	}

	[Fact]
	public void EscapeAbreElPopupSalirQueSigueOVuelveConElPuntajeGuardado()
	{
		Partida.Empezar();
		// The score saved before the round is the one expected after leaving it.
		PlayerPrefs.SetInt("puntaje", 100);
		Partida.Jugar();
		Partida.Responder(true);
		// Continuing keeps the round going, with the streak and the right answers both reaching 2.
		Partida.Hacer("tecla Escape", "tocar botonContinuar");
		Assert.False(Partida.Activo("PopupSalir(Clone)"));
		Partida.Responder(true);
		Assert.Equal((2, 2), (GameManager.respuestasCorrectas, ControladorBonus.contador));

		// Leaving returns to the categories, resets the streak and puts the score back to the
		// saved 100.
		Partida.Hacer("tecla Escape", "tocar botonSalir");
		Assert.Equal(10, ControladorCamara.POSICION_ACTUAL);
		Assert.Equal((100, 0), (GameManager.puntaje, ControladorBonus.contador));
		Assert.True(GameManager.clickHabilitado && !GameManager.jugando);
	}
}
