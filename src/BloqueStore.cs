/*
 * Shows one shop offer on its child text meshes. Awake caches the four child objects, then Start
 * writes `tipo`, `cantidad`, `precio` and `descripcion` into them. Awake always runs before Start,
 * so the references exist when the values are written.
 */
using UnityEngine;

public class BloqueStore : MonoBehaviour {
	
	
	public int precio;
	public int cantidad;
	public string tipo;
	public string descripcion;
	public bool habilitado;
	
	private GameObject textoTipo;
	private GameObject numeroCantidad;
	private GameObject textoPrecio;
	private GameObject descripcionBloque;
	
	void Awake() {
		textoTipo = transform.FindChild("textoTipoBloque").gameObject;
		numeroCantidad = transform.FindChild("cantidadOtorgada").FindChild("numeroCantidadOtorgada").gameObject;
		textoPrecio = transform.FindChild("textoPrecio").gameObject;
		descripcionBloque = transform.FindChild("descripcionBloqueStore").gameObject;
	}
	
	void Start () {
		cargarValores();
	}
	
	void Update () {
	}
	
	
	/// <summary>
	/// Runs only once, from Start, so later changes to the public fields are not shown.
	/// </summary>
	private void cargarValores () {
		textoTipo.GetComponent<TextMesh>().text = tipo;
		numeroCantidad.GetComponent<TextMesh>().text = cantidad.ToString();
		textoPrecio.GetComponent<TextMesh>().text = precio.ToString();
		descripcionBloque.GetComponent<TextMesh>().text = descripcion;
	}
}
