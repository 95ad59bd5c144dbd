/*
 * Stretches a dark overlay sprite to fill the orthographic camera's view at
 * ControladorCamara.POSICION_ACTUAL and fades it in on Start. cerrar plays the same clip backwards
 * and sets reversa, so destruir removes the object only after a close has begun.
 */
using UnityEngine;

public class FondoNegro : MonoBehaviour {

	private bool reversa;

	// Use this for initialization
	void Start () 
	{
		ResizeSpriteToScreen();
		mostrar();
	}
	
	void ResizeSpriteToScreen() 
	{
		  // Resetting the scale first makes the bounds report the sprite's unscaled size.
		  transform.localScale = new Vector3(1,1,1);
		  
		  float width = GetComponent<Renderer>().bounds.size.x;              
		  float height = GetComponent<Renderer>().bounds.size.y;
		  
		  float worldScreenHeight = Camera.main.orthographicSize * 2;
		  // For example, orthographicSize 5 gives a height of 10 units; on a 1920x1080 screen the
		  // width is 10 / 1080 * 1920, about 17.78 units.
		  float worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;
		  
		  transform.localScale = new Vector3(worldScreenWidth / width, worldScreenHeight / height ,1);
		  transform.position = new Vector3(ControladorCamara.POSICION_ACTUAL,0);
	}
	
	void mostrar()
	{
		GetComponent<Animation>().Play();
	}
	
	public void cerrar()
	{
		reversa = true;
		
		GetComponent<Animation>()["fondoNegro"].normalizedTime = 1.0f;
		GetComponent<Animation>()["fondoNegro"].speed = -1;
		
		GetComponent<Animation>().Play("fondoNegro");
	}
	
	public void destruir(){
		// Calls made before cerrar are ignored.
		if(reversa){
			Destroy(gameObject);
		}
	}
}
