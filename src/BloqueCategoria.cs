/*
 * Plain data holder for one category entry; it has no behaviour.
 */
using UnityEngine;

public class BloqueCategoria : MonoBehaviour {
	
	
	public string id;
	public string nombre;
	public string puntaje;
	public int i;
	public int habilitada;
	
	
}
