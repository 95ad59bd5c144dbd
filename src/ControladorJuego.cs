/*
 * Runs one round of the quiz. OnEnable resets the counters and shows question 0. Update sends a
 * tapped answer block to the boton coroutine, or a tap on BannerStore to abrirStore. Escape opens
 * PopupSalir. boton scores the answer, waits while the result banner shows, and then either calls
 * mostrarPregunta for the next index or saves and calls volverCategorias. The question data comes
 * from RecuperarDatos.instancia, and progress is shared through static GameManager fields.
 * GameManager.clickHabilitado blocks input from the moment an answer is tapped until the next
 * question is on screen.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// A round: shows the downloaded questions one by one with their four answers, scores the tapped
/// answer and, after the last one, saves the score and goes back to the levels screen.
/// </summary>
public class ControladorJuego : MonoBehaviour {

	public GameObject musica;
	
	private GameObject cartelAccion;
	private GameObject ayudas;
	private GameObject textoPregunta;
	private GameObject imagenPregunta;
	/// <summary>
	/// Starts empty so that the destroy loop in the first mostrarPregunta call has nothing to
	/// remove.
	/// </summary>
	private GameObject[] respuestas = new GameObject[0];
	/// <summary>
	/// Set to true by ocultarRespuestas. When it is set, boton waits an extra DURACION_BONUS
	/// seconds before moving on.
	/// </summary>
	private bool esperarBonus;
	
	/// <summary>
	/// These child names must match the ones built by Escenas.Juego, or FindChild returns null and
	/// gameObject throws.
	/// </summary>
	void Awake () {
		cartelAccion = transform.FindChild("CartelAccion").gameObject;
		ayudas = transform.FindChild("Ayudas").gameObject;
		textoPregunta = transform.FindChild("TextoPregunta").gameObject;
		imagenPregunta = transform.FindChild("ImagenPregunta").gameObject;
	}
	
	void OnEnable () {
		// Every visit of this screen is a new round with the questions just downloaded.
		if(GameManager.start){
			GameManager.numeroPregunta = 0;
			GameManager.respuestasCorrectas = 0;
			ControladorBonus.contador = 0;
			GetComponent<ControladorBonus>().resetearBonus();
			esperarBonus = false;
			GameManager.jugando = true;
			HeaderPrincipal.deshabilitar();
			musica.GetComponent<ReproducirMusica>().reproducirMusicaJugar();
			mostrarPregunta();
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Any one of these flags stops all input handling. During the pause after an answer,
		// clickHabilitado is false, so a second tap cannot score twice.
		if(!GameManager.jugando || !GameManager.clickHabilitado || GameManager.popup){
			return;
		}
		
		if(Input.GetKey(KeyCode.Escape)){
			// Clearing clickHabilitado first makes the guard above return on the next frame, so a
			// held Escape opens only one popup.
			GameManager.clickHabilitado = false;
			Instantiate(Resources.Load("PopupSalir"));
		}
		
		if(Input.touchCount == 1){
			Touch dedo1 = Input.GetTouch(0);
			
			// A zero direction makes the ray a point test, so it hits only the collider under the
			// finger.
			RaycastHit2D hit = Physics2D.Raycast( Camera.main.ScreenToWorldPoint(dedo1.position), Vector3.zero );
			if(hit.collider && dedo1.phase == TouchPhase.Began){
				GameObject o = hit.collider.gameObject;
				if(o.tag == "BloqueRespuesta"){
					StartCoroutine(boton(o));
				}else if(o.name == "BannerStore"){
					abrirStore(o);
				}
			}
		}
	}
	
	private void mostrarPregunta () {
		// numeroPregunta indexes preguntas and imagenes in the same way, so question and image
		// stay paired.
		IDictionary pregunta = RecuperarDatos.instancia.preguntas[GameManager.numeroPregunta] as IDictionary;
		IList opciones = pregunta["opciones"] as IList;
		GameManager.preguntaActual = pregunta["pregunta"].ToString();
		for(int i = 0; i < GameManager.opciones.Length; i++){
			GameManager.opciones[i] = opciones[i].ToString();
		}
		GameManager.respuestaCorrecta = pregunta["respuesta"].ToString();
		GameManager.pista = pregunta["pista"].ToString();
		GameManager.puntajePregunta = pregunta["puntaje"].ToString();
		GameManager.imagenPregunta = pregunta["img"].ToString();
		// Served ids are kept per category, so the next round asks the server for other questions.
		string clave = "preguntas_" + GameManager.categoriaActual;
		// For example, in category 3, question id 12 appends "12;" to key preguntas_3. This gives
		// the semicolon-separated list format that Servidor.Preguntas reads from
		// preguntas_repetidas.
		PlayerPrefs.SetString(clave, PlayerPrefs.GetString(clave) + pregunta["id"] + ";");
		
		textoPregunta.GetComponent<TextMesh>().text = GameManager.preguntaActual;
		Texture2D imagen = RecuperarDatos.instancia.imagenes[GameManager.numeroPregunta];
		Sprite sprite = null;
		if(imagen != null){
			sprite = Sprite.Create(imagen, new Rect(0, 0, imagen.width, imagen.height), Vector3.zero, 100);
		}
		imagenPregunta.GetComponent<SpriteRenderer>().sprite = sprite;
		
		foreach(GameObject respuesta in respuestas){
			Destroy(respuesta);
		}
		respuestas = new GameObject[GameManager.opciones.Length];
		for(int i = 0; i < respuestas.Length; i++){
			// Two rows of two answers below the question.
			Vector3 posicion = new Vector3(transform.position.x + (i%2 == 0 ? -3.5f : 3.5f), i < 2 ? -2f : -3.4f, 0);
			respuestas[i] = Instantiate(Resources.Load("BloqueRespuesta"), posicion, Quaternion.identity) as GameObject;
			respuestas[i].transform.parent = transform;
			respuestas[i].name = "Respuesta" + (i+1);
			respuestas[i].GetComponent<BloqueRespuesta>().textoRespuesta = GameManager.opciones[i];
			respuestas[i].transform.FindChild("Opcion").GetComponent<GUIText>().text = GameManager.opciones[i];
		}
		// Hides a hint still shown and unlocks the helps for the new question.
		ayudas.SendMessage("ocultarPista");
	}
	
	private IEnumerator boton (GameObject o) {
		GameManager.clickHabilitado = false;
		
		if(o.GetComponent<BloqueRespuesta>().textoRespuesta == GameManager.respuestaCorrecta){
			GameManager.respuestasCorrectas ++;
			// int.Parse throws if the question's puntaje is not an integer string.
			GameManager.puntaje += int.Parse(GameManager.puntajePregunta);
			GameManager.monedas += GameManager.MONEDAS_POR_PREGUNTA;
			ControladorBonus.contador ++;
			cartelAccion.GetComponent<TextMesh>().text = "Correcto!";
		}else{
			// A wrong answer ends the streak.
			ControladorBonus.contador = 0;
			GetComponent<ControladorBonus>().resetearBonus();
			cartelAccion.GetComponent<TextMesh>().text = "Incorrecto!";
		}
		yield return new WaitForSeconds(GameManager.DURACION_CARTEL);
		cartelAccion.GetComponent<TextMesh>().text = string.Empty;
		
		// A bonus popup shown meanwhile is over before the next question.
		if(esperarBonus){
			yield return new WaitForSeconds(ControladorBonus.DURACION_BONUS);
			esperarBonus = false;
		}
		
		GameManager.numeroPregunta ++;
		// The round ends at PREGUNTAS_POR_RONDA or when the downloaded questions run out. For
		// example, with only 3 downloaded, it ends after index 2 even if the limit is higher.
		if(GameManager.numeroPregunta < GameManager.PREGUNTAS_POR_RONDA && GameManager.numeroPregunta < RecuperarDatos.instancia.preguntas.Count){
			mostrarPregunta();
			// Input is re-enabled only after the new answers exist.
			GameManager.clickHabilitado = true;
		}else{
			GameManager.jugando = false;
			GameManager.guardarPuntaje();
			ControladorStore.guardarAyudas();
			cartelAccion.GetComponent<TextMesh>().text = GameManager.respuestasCorrectas + "/" + GameManager.numeroPregunta + "\nPuntaje: " + GameManager.puntaje;
			yield return new WaitForSeconds(GameManager.DURACION_CARTEL);
			cartelAccion.GetComponent<TextMesh>().text = string.Empty;
			// Input comes back before volverCategorias, so the levels screen can take taps.
			GameManager.clickHabilitado = true;
			volverCategorias();
		}
	}
	
	private void ocultarRespuestas () {
		foreach(GameObject respuesta in respuestas){
			// The 50/50 help may have destroyed some already.
			if(respuesta){
				respuesta.SetActive(false);
			}
		}
		esperarBonus = true;
	}
	
	private void volverCategorias () {
		GameManager.jugando = false;
		foreach(GameObject respuesta in respuestas){
			Destroy(respuesta);
		}
		HeaderPrincipal.habilitar();
		// 10 is the x of the Categorias module.
		Camera.main.SendMessage("cambiarCamara", 10);
	}
	
	private void abrirStore (GameObject banner) {
		GameManager.popup = true;
		GameManager.clickHabilitado = false;
		// Resetting speed and normalizedTime replays the banner clip forward from its start on
		// every open.
		banner.GetComponent<Animation>()["moverBannerStore"].speed = 1;
		banner.GetComponent<Animation>()["moverBannerStore"].normalizedTime = 0;
		banner.GetComponent<Animation>().Play("moverBannerStore");
		switchCartelAccion();
		Instantiate(Resources.Load("Store"));
	}
	
	private void switchCartelAccion () {
		// Toggles the banner's active state. abrirStore calls it so the banner is hidden while the
		// Store is up.
		cartelAccion.SetActive(!cartelAccion.activeSelf);
	}
}
