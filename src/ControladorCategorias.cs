using UnityEngine;
using System.Collections;

/// <summary>
/// Levels screen; one block per downloaded category. Tapping an open one asks the main camera for
/// its questions, and the round starts once they are downloaded.
/// </summary>
public class ControladorCategorias : MonoBehaviour {

	private bool botonApretado;
	
	void OnEnable () {
		// RecuperarDatos uses its cached categories or downloads them, then sends inicializar back.
		if(GameManager.start){
			botonApretado = false;
			Camera.main.SendMessage("inicializar");
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (Input.touchCount == 1 && !GameManager.popup) 
		{
			Touch myTouch = Input.GetTouch(0);
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(myTouch.position), Vector2.zero);
			
			if(hit.collider && hit.collider.tag == "BloqueCategoria" && myTouch.phase == TouchPhase.Began && !botonApretado){
				StartCoroutine(boton(hit.collider.gameObject));
			}
		}
	}
	
	IEnumerator boton(GameObject o){
		BloqueCategoria bloque = o.GetComponent<BloqueCategoria>();
		// A closed category (habilitada 0) takes no taps.
		if(bloque.habilitada == 1){
			botonApretado = true;
			o.GetComponent<Animation>().Play("boton");
			yield return new WaitForSeconds(o.GetComponent<Animation>()["boton"].length);
			
			GameManager.categoriaActual = bloque.id;
			GameManager.nombreCategoriaActual = bloque.nombre;
			GameManager.indiceCategoria = bloque.i;
			Camera.main.SendMessage("getPreguntas");
		}
	}
	
	private void inicializar () {
		// The blocks of an earlier visit are replaced.
		foreach(GameObject viejo in GameObject.FindGameObjectsWithTag("BloqueCategoria")){
			Destroy(viejo);
		}
		int i = 0;
		foreach(IDictionary categoria in RecuperarDatos.instancia.categorias){
			Vector3 posicion = new Vector3(transform.position.x, 2 - 1.5f*i, 0);
			GameObject bloque = Instantiate(Resources.Load("BloqueCategoria"), posicion, Quaternion.identity) as GameObject;
			bloque.transform.parent = transform;
			bloque.name = "Categoria" + categoria["id"];
			
			BloqueCategoria datos = bloque.GetComponent<BloqueCategoria>();
			datos.id = categoria["id"].ToString();
			datos.nombre = categoria["nombre"].ToString();
			datos.puntaje = categoria["puntaje"].ToString();
			datos.habilitada = int.Parse(categoria["habilitada"].ToString());
			datos.i = i;
			bloque.transform.FindChild("Nombre").GetComponent<TextMesh>().text = datos.nombre;
			i++;
		}
	}
	
	private void comenzarJuego () {
		Camera.main.SendMessage("cambiarCamara", 20);
	}
}
