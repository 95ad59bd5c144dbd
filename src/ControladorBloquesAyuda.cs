/*
 * Handles taps on the help buttons during play: pistas (hint), 50/50 and comodin (wildcard). A tap
 * is accepted only when GameManager allows clicks and a game is running. It then refreshes the
 * button's enabled state, plays feedback and runs the matching help. Each help spends one unit
 * from the GameManager counter and tells the button to refresh. `botonAutorizado` blocks further
 * helps until `autorizarBoton` is received.
 */
using UnityEngine;
using System.Collections;

public class ControladorBloquesAyuda : MonoBehaviour {

	public AudioClip sonidoError;
	public AudioClip sonidoAyuda;
	
	private GameObject circulo;
	
	private GameObject bloquePista;
	private GameObject textoPista;
	
	private GameObject ayudas;
	
	private GameObject moduloJuego;
	
	private bool botonAutorizado;
	private bool habilitado;
	private string tipoAyuda;
	
	/// <summary>
	/// Finds scene objects by name, so "BloqueTextoPista", "Ayudas" and "Juego" must exist. The
	/// hint panel starts hidden.
	/// </summary>
	void Awake () {
		
		bloquePista = GameObject.Find("BloqueTextoPista");
		ayudas = GameObject.Find("Ayudas");
		textoPista = bloquePista.transform.FindChild("TextoPista").gameObject;
		moduloJuego = GameObject.Find("Juego");
		bloquePista.SetActive(false);
	}
	
	void Start () {
		botonAutorizado = true;
	} 
	
	void Update () {
		if(Input.touchCount == 1 ){
			Touch dedo1 = Input.GetTouch(0);
			
			RaycastHit2D hit = Physics2D.Raycast( Camera.main.ScreenToWorldPoint(dedo1.position), Vector3.zero );
			if(hit.collider && GameManager.clickHabilitado) {
				GameObject o = hit.collider.gameObject;
				// Only the first frame of a touch triggers a help, so holding a finger does not
				// repeat it.
				if(dedo1.phase == TouchPhase.Began && botonAutorizado){
					switch (o.tag){
						case "BloqueAyuda" 	:	if(GameManager.jugando){accionarAyuda(o);} break;
					}
				}	
				
			}
		}
	}
	
	
	private void accionarAyuda (GameObject bloque) {
		
		// SendMessage runs synchronously, so `habilitado` is read after the counter check.
		bloque.SendMessage("checkearHabilitado");
		habilitado = bloque.GetComponent<BloqueAyuda>().habilitado;
		tipoAyuda = bloque.GetComponent<BloqueAyuda>().tipoAyuda;
		
		if(habilitado && botonAutorizado){
			ReproducirSonido.sonido(sonidoAyuda, transform.position);
			circulo = bloque.transform.FindChild("fondoAyuda").gameObject;
			circulo.GetComponent<Animation>().Play();
			// Locked until `autorizarBoton` runs. `ocultarPista` sends that message to the
			// "Ayudas" object.
			botonAutorizado = false;
			switch (tipoAyuda) {
				case "Pistas"	: 	mostrarPista(bloque); break;
				case "50/50"	: 	StartCoroutine(ejecutar50(bloque)); break;
				case "Comodin"	: 	ejecutarComodin(bloque); break;
			}
		}else if(!habilitado){
			ReproducirSonido.sonido(sonidoError, transform.position);
		}
	}
	
	
	
//--------------------------------Metodo Pista
	private void mostrarPista (GameObject b) {
		if(GameManager.ayudaPista > 0){
			GameManager.ayudaPista --;
			bloquePista.SetActive(true);
			textoPista.GetComponent<GUIText>().text = GameManager.pista;
			// Resetting speed and time makes the clip play forwards from the start even after a
			// reverse run.
			bloquePista.GetComponent<Animation>()["bloquePista"].speed = 1;
			bloquePista.GetComponent<Animation>()["bloquePista"].normalizedTime = 0;
			bloquePista.GetComponent<Animation>().Play("bloquePista");
			b.SendMessage("checkearHabilitado");
			 b.SendMessage("actualizarNumero");
		}
	}
	
	private IEnumerator ocultarPista () {
		textoPista.GetComponent<GUIText>().text = string.Empty;
		bloquePista.GetComponent<Animation>()["bloquePista"].speed = -1;
		bloquePista.GetComponent<Animation>()["bloquePista"].normalizedTime = 1;
		bloquePista.GetComponent<Animation>().Play("bloquePista");
		yield return new WaitForSeconds(bloquePista.GetComponent<Animation>()["bloquePista"].length);
		// Re-enables help buttons only after the hide animation finishes.
		ayudas.SendMessage("autorizarBoton");
		bloquePista.SetActive(false);
	}
	
//--------------------------------Metodo 50
	private IEnumerator ejecutar50 (GameObject b) {
		if(GameManager.ayuda50 > 0){
			GameObject[] bloques = GameObject.FindGameObjectsWithTag("BloqueRespuesta");
			GameObject[] eliminar = new GameObject[2];
			
			if(bloques.Length > 0){
				// Sized on the basis that exactly one block carries the correct answer text.
				GameObject[] incorrectas = new GameObject[bloques.Length - 1];
				int i = 0;
				foreach (GameObject o in bloques) {
					if(o.GetComponent<BloqueRespuesta>().textoRespuesta != GameManager.respuestaCorrecta){
						incorrectas[i] = o;
						i++;
					}
				}
				// Random.Range with ints excludes the upper bound. Example: 3 wrong answers give
				// indices 0–2, and `ran2` is redrawn until it differs from `ran1`.
				int ran1 = Random.Range(0, (incorrectas.Length));
				int ran2 = ran1;
				while(ran2 == ran1){
					ran2 = Random.Range(0, (incorrectas.Length));
				}
				eliminar[0] = incorrectas[ran1];
				eliminar[1] = incorrectas[ran2];
				foreach (GameObject e in eliminar) {
					e.transform.FindChild("Opcion").GetComponent<GUIText>().text = string.Empty;
					e.GetComponent<Animation>()["bloqueRespuesta"].speed = -1;
					e.GetComponent<Animation>()["bloqueRespuesta"].normalizedTime = 1;
					e.GetComponent<Animation>().Play("bloqueRespuesta");
					// The two blocks fade out one after the other. The counter drops only after
					// both are destroyed.
					yield return new WaitForSeconds(e.GetComponent<Animation>()["bloqueRespuesta"].length);
					Destroy(e);
				}
				GameManager.ayuda50 --;
				b.SendMessage("checkearHabilitado");
				b.SendMessage("actualizarNumero");
			}
		}
		yield return null;
	}
	
//--------------------------------Metodo comodin
	private void ejecutarComodin (GameObject b) {
		if(GameManager.ayudaComodin > 0){
			GameObject[] bloques = GameObject.FindGameObjectsWithTag("BloqueRespuesta");
			if(bloques.Length > 0){
				foreach (GameObject o in bloques) {
					if(o.GetComponent<BloqueRespuesta>().textoRespuesta == GameManager.respuestaCorrecta){
						// Acts as if the player tapped the correct answer by sending the block to
						// the game object's "boton". The counter is spent once, then the loop
						// stops.
						moduloJuego.SendMessage("boton", o);
						GameManager.ayudaComodin --;
						b.SendMessage("checkearHabilitado");
						b.SendMessage("actualizarNumero");
						break;
					}
				}
			}
		}
	}
	
//----------------------------------------------
	private void autorizarBoton () {
		botonAutorizado = true;
	}
}
