using UnityEngine;
using System.Collections;

/// <summary>
/// Opens the pause/settings popup from the settings button.
/// </summary>
public class ControladorSettings : MonoBehaviour 
{
	
	private bool botonApretado;
	private GameObject pantallaSettings;


	// Use this for initialization
	void Start () 
	{
		pantallaSettings = null;	
		botonApretado = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
			if (Input.touchCount == 1) 
		{
			Touch myTouch = Input.GetTouch(0);
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(myTouch.position), Vector2.zero);
			
			if(hit.collider){
				
				GameObject hitObject = hit.collider.gameObject;
				
				if(myTouch.phase == TouchPhase.Began && !botonApretado){
				
					switch (hitObject.name)
					{
						case "BotonSettings":
							StartCoroutine(mostrarSettings(hitObject));
						break;
					}
				}
			}
		}
	}
	
	
	IEnumerator mostrarSettings(GameObject o){
	
		// GameManager.popup blocks opening while any other popup is up.
		if(!botonApretado && !GameManager.popup){
			botonApretado = true;
			
			pantallaSettings = GameObject.FindGameObjectWithTag("PopupSettings");
			// popup is set before the animation wait, so other screens stop taking input during
			// the delay.
			GameManager.popup = true;
			if(pantallaSettings == null){
				
				// Speed 1/timeScale and the wait multiplied by timeScale keep the press at
				// real-time length; at timeScale 0.5 the speed is 2 and a 0.4s clip waits 0.2
				// scaled seconds. timeScale 0 would divide by zero.
				o.GetComponent<Animation>()["boton"].speed = 1 / Time.timeScale;
				o.GetComponent<Animation>().Play("boton");
				yield return new WaitForSeconds(o.GetComponent<Animation>()["boton"].length*Time.timeScale);

				pantallaSettings = Instantiate(Resources.Load("Pausa")) as GameObject;
			}

			botonApretado = false;
		}
	}
}
