/*
 * Runs the three settings toggles: music, sounds and vibration. Each is stored in PlayerPrefs as 1
 * or 0 and mirrored in GameManager statics. OnEnable fills in missing keys with 1, sets each
 * button's sprite from the stored value and copies the values to GameManager. A tap on a button,
 * when no popup is open, plays a short press effect and flips that setting and its sprite.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ControladorBotonera : MonoBehaviour {

	public AudioClip sonidoBoton;
	public Sprite botonMusicaOn;
	public Sprite botonMusicaOff;
	public Sprite botonSonidosOn;
	public Sprite botonSonidosOff;
	public Sprite botonVibracionOn;
	public Sprite botonVibracionOff;
	
	public GameObject bm;
	public GameObject bs;
	public GameObject bv;
	
	/// <summary>
	/// Cleared while a press animation runs, so taps during it are ignored.
	/// </summary>
	private bool activo;
	
	
//###################################################### 
	
	void OnEnable () {
		activo = true;
		if(!PlayerPrefs.HasKey("musica")){
			PlayerPrefs.SetInt("musica", 1);
			GameManager.musica = 1;
		}
		if(!PlayerPrefs.HasKey("sonidos")){
			PlayerPrefs.SetInt("sonidos", 1);
			GameManager.sonidos = 1;
		}
		if(!PlayerPrefs.HasKey("vibracion")){
			PlayerPrefs.SetInt("vibracion", 1);
			GameManager.vibracion = 1;
		}
		if(PlayerPrefs.GetInt("sonidos") == 0){
			bs.GetComponent<SpriteRenderer>().sprite = botonSonidosOff;
		}else{
			bs.GetComponent<SpriteRenderer>().sprite = botonSonidosOn;
		}
		if(PlayerPrefs.GetInt("musica") == 0){
			bm.GetComponent<SpriteRenderer>().sprite = botonMusicaOff;
		}else{
			bm.GetComponent<SpriteRenderer>().sprite = botonMusicaOn;
		}
		if(PlayerPrefs.GetInt("vibracion") == 0){
			bv.GetComponent<SpriteRenderer>().sprite = botonVibracionOff;
		}else{
			bv.GetComponent<SpriteRenderer>().sprite = botonVibracionOn;
		}
		
		GameManager.sonidos = PlayerPrefs.GetInt("sonidos");
		GameManager.musica = PlayerPrefs.GetInt("musica");
		GameManager.vibracion = PlayerPrefs.GetInt("vibracion");
	}
	
//###################################################### 
	
	void Update () {
		
		if(Input.touchCount == 1 && !GameManager.popup){
			Touch dedo1 = Input.GetTouch(0);
			
			RaycastHit2D hit = Physics2D.Raycast( Camera.main.ScreenToWorldPoint(dedo1.position), Vector3.zero );
			if(hit.collider ) {
				GameObject o = hit.collider.gameObject;
				if(dedo1.phase == TouchPhase.Began && activo){
					// Matches by object name, not sprite; the buttons keep their "On" names after
					// their sprites switch to off.
					switch (o.name){
						case "botonMusicaOn"	: 	
							// The coroutine runs up to its first yield right away, so the sound
							// and enlarge happen before the toggle.
							StartCoroutine(boton(o));
							setearMusica(o);
							break;
						case "botonSonidosOn"	: 	
							StartCoroutine(boton(o));
							setearSonido(o);
							break;
						case "botonVibracionOn"	: 	
							StartCoroutine(boton(o));
							setearVibracion(o);
							break;
					}
				}	
				
			}
		}
	}
	
//######################################################
	
	private IEnumerator boton (GameObject b) {
		ReproducirSonido.sonido(sonidoBoton, transform.position);
		activo = false;
		// WaitForSeconds uses scaled time, so the scale pulse is skipped unless time runs at
		// normal speed. The pulse is 1.2× for 0.1 s.
		if(Time.timeScale == 1){
			b.transform.localScale *= 1.2f;
			yield return new WaitForSeconds(0.1f);
			b.transform.localScale /= 1.2f;
		}
		activo = true;
	}
	
//----------------------------------------------
	
	private void setearSonido (GameObject o) {
		// Only a stored 1 turns the setting off; any other value turns it on. The same holds for
		// music and vibration.
		if(PlayerPrefs.GetInt("sonidos") == 1){
			PlayerPrefs.SetInt("sonidos", 0);
			o.GetComponent<SpriteRenderer>().sprite = botonSonidosOff;
			GameManager.sonidos = 0;
		}else{
			PlayerPrefs.SetInt("sonidos", 1);
			o.GetComponent<SpriteRenderer>().sprite = botonSonidosOn;
			GameManager.sonidos = 1;
		}
	}
	
	private void setearMusica (GameObject o) {
		if(PlayerPrefs.GetInt("musica") == 1){
			// Music also sets ReproducirMusica's static flag, besides the stored and GameManager
			// values.
			ReproducirMusica.reproducirMusica = false;
			PlayerPrefs.SetInt("musica", 0);
			o.GetComponent<SpriteRenderer>().sprite = botonMusicaOff;
			GameManager.musica = 0;
		}else{
			ReproducirMusica.reproducirMusica = true;
			PlayerPrefs.SetInt("musica", 1);
			o.GetComponent<SpriteRenderer>().sprite = botonMusicaOn;
			GameManager.musica = 1;
		}
	}
	
	private void setearVibracion (GameObject o) {
		if(PlayerPrefs.GetInt("vibracion") == 1){
			PlayerPrefs.SetInt("vibracion", 0);
			o.GetComponent<SpriteRenderer>().sprite = botonVibracionOff;
			GameManager.vibracion = 0;
		}else{
			PlayerPrefs.SetInt("vibracion", 1);
			o.GetComponent<SpriteRenderer>().sprite = botonVibracionOn;
			GameManager.vibracion = 1;
		}
	}
}
