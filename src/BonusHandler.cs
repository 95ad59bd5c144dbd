/*
 * Runs one bonus popup shown by ControladorBonus. It plays a sound and writes the multiplier and
 * the points awarded, read from ControladorBonus statics. After a fixed time it plays its
 * animation backwards and destroys itself. ControladorBonus sets the point statics before
 * instantiating the popup, so Start reads current values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BonusHandler : MonoBehaviour {

	public AudioClip sonidoBonusSimple;
	public AudioClip sonidoBonusMega;
	private GameObject cantidadBonus;
	private GameObject cantidadPuntaje;
	private GameObject objeto;
	/// <summary>
	/// "simple" selects the simple bonus; any other value gets the mega texts and sound.
	/// </summary>
	public string tipo = "simple";
	
	void Awake () {
		cantidadBonus = transform.FindChild("cantidadBonus").gameObject;
		cantidadPuntaje = transform.FindChild("cantidadPuntaje").gameObject;
		objeto = transform.FindChild("objetoBonus").gameObject;
		// Puts both counters on the "SuperGUI" layer at order 100 so they draw above other
		// sprites.
		cambiarSortingLayer();
	}


	void Start () {
		setearBonus();
		StartCoroutine(autoDestruccion());
	}

	
	/// <summary>
	/// Waits DURACION_BONUS seconds (3), then plays the "bonus" clip in reverse from its end. It
	/// waits that clip's length before removing the object, so the exit animation can finish first.
	/// </summary>
	private IEnumerator autoDestruccion() {
		yield return new WaitForSeconds(ControladorBonus.DURACION_BONUS);
		GetComponent<Animation>()["bonus"].speed = -1;
		GetComponent<Animation>()["bonus"].normalizedTime = 1;
		GetComponent<Animation>().Play("bonus");
		yield return new WaitForSeconds(GetComponent<Animation>()["bonus"].length);
		Destroy(gameObject);
	}
	
	private void setearBonus () {
		if(tipo == "simple"){
			ReproducirSonido.sonido(sonidoBonusSimple, transform.position);
			// With puntajePregunta "100", this shows "X5" and "+500"; the mega branch shows "X10"
			// and "+1000".
			string bonus = "X"+ControladorBonus.CANTIDAD_BONUS_SIMPLE;
			cantidadBonus.GetComponent<TextMesh>().text = bonus;
			bonus = "+"+ControladorBonus.puntajeBonusSimple;
			cantidadPuntaje.GetComponent<TextMesh>().text = bonus;
		}else{
			ReproducirSonido.sonido(sonidoBonusMega, transform.position);
			string bonus = "X"+ControladorBonus.CANTIDAD_BONUS_MEGA;
			cantidadBonus.GetComponent<TextMesh>().text = bonus;
			bonus = "+"+ControladorBonus.puntajeBonusMega;
			cantidadPuntaje.GetComponent<TextMesh>().text = bonus;
		}
	}

	private void cambiarSortingLayer () {
		cantidadBonus.GetComponent<Renderer>().sortingLayerName = "SuperGUI";
		cantidadBonus.GetComponent<Renderer>().sortingOrder = 100;
		cantidadPuntaje.GetComponent<Renderer>().sortingLayerName = "SuperGUI";
		cantidadPuntaje.GetComponent<Renderer>().sortingOrder = 100;
	}
}
