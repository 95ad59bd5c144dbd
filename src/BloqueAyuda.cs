/*
 * Tracks one help button: it loads the three help counters from PlayerPrefs into GameManager
 * statics, derives `habilitado` from the counter matching `tipoAyuda`, and shows that counter on a
 * child text. ControladorBloquesAyuda calls `checkearHabilitado` and `actualizarNumero` through
 * SendMessage after spending a help.
 */
using UnityEngine;

public class BloqueAyuda : MonoBehaviour {

	public bool habilitado;
	public string tipoAyuda;

	void Start () {
		// Every BloqueAyuda instance runs this, so each overwrites the same shared statics with
		// the stored values.
		GameManager.ayudaComodin = PlayerPrefs.GetInt("ayuda_comodin");
		GameManager.ayudaPista 	 = PlayerPrefs.GetInt("ayuda_pista");
		GameManager.ayuda50 	 = PlayerPrefs.GetInt("ayuda_50");
		checkearHabilitado();
		actualizarNumero();
	}
	
	public void checkearHabilitado () {
		int cantidad = 0;
		// An unrecognised `tipoAyuda` leaves `cantidad` at 0, so the button counts as disabled.
		switch (tipoAyuda) {
			case "Pistas":cantidad = GameManager.ayudaPista;break;
			case "50/50": cantidad = GameManager.ayuda50; break;
			case "Comodin": cantidad = GameManager.ayudaComodin; break;
		}
		if(cantidad <= 0){
			habilitado = false;
		}else{
			habilitado = true;
		}
	}
	
	private void actualizarNumero () {
		GameObject numero = transform.FindChild("Circulo").FindChild("CantidadVariable").gameObject;
		int cantidad = 0;
		switch (tipoAyuda) {
			case "Pistas":	cantidad = GameManager.ayudaPista;break;
			case "50/50": 	cantidad = GameManager.ayuda50; break;
			case "Comodin": cantidad = GameManager.ayudaComodin; break;
		}
		// A stored negative count shows as 0; anything above 10000 shows as 10000.
		cantidad = Mathf.Clamp(cantidad, 0, 10000);
		numero.GetComponent<TextMesh>().text = cantidad.ToString();
	}

}
