using UnityEngine;

/// <summary>
/// Moves the main camera between the screens and keeps only the module at its x active: Apps -10,
/// Presentacion 0, Categorias 10, Juego 20.
/// </summary>
public class ControladorCamara : MonoBehaviour {

	public static int POSICION_ACTUAL;
	
	private GameObject[] modulos;
	
	void Awake () {
		// Found while every module is still active; GameObject.Find skips inactive objects.
		modulos = new GameObject[] { GameObject.Find("Apps"), GameObject.Find("Presentacion"), GameObject.Find("Categorias"), GameObject.Find("Juego") };
	}
	
	void Start () {
		cambiarCamara(0);
		// Modules fetch their data in OnEnable only after the first screen is up.
		GameManager.start = true;
	}
	
	public void cambiarCamara (int x) {
		POSICION_ACTUAL = x;
		transform.position = new Vector3(x, transform.position.y, transform.position.z);
		foreach(GameObject modulo in modulos){
			modulo.SetActive(modulo.transform.position.x == x);
		}
		HeaderPrincipal.contenedorHeader.GetComponent<HeaderPrincipal>().determinarNavegacion();
	}
}
