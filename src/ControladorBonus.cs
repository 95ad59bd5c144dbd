/*
 * Awards streak bonuses. A watched static counter reaching 5 gives a simple bonus and reaching 10
 * gives a mega bonus, each only while fewer than 10 questions have been asked. A bonus adds
 * points, spawns a popup at `posicionBonus` and tells the game module to hide the answers. The
 * flags stop repeats until `resetearBonus` is called.
 */
using UnityEngine;

public class ControladorBonus : MonoBehaviour {

	public const int CANTIDAD_BONUS_SIMPLE = 5;
	public const int CANTIDAD_BONUS_MEGA = 10;
	public const int DURACION_BONUS = 3;
	
	public static int contador;
	private bool bonusSimple;
	private bool bonusMega;
	private BonusHandler bh;
	
	public static int puntajeBonusSimple;
	public static int puntajeBonusMega;
	
	
	public Vector3 posicionBonus;
	public GameObject moduloJuego;
	
		
	void Start () {
		resetearBonus();
	}
	
	void Update () {
		// Bonuses are checked only while GameManager.numeroPregunta is below 10.
		if(GameManager.numeroPregunta < CANTIDAD_BONUS_MEGA){
			if(contador == CANTIDAD_BONUS_SIMPLE && !bonusSimple){
				bonusSimple = true;
				mostrarBonus();
			}else if(contador == CANTIDAD_BONUS_MEGA && !bonusMega){
				bonusMega = true;
				mostrarBonusMega();
			}
		}
	}
	
	/// <summary>
	/// Clears both once-only flags so each bonus can fire again.
	/// </summary>
	public void resetearBonus () {
		bonusSimple = false;
		bonusMega = false;
	}
	
	private void mostrarBonus () {
		setPuntajes();
		GameManager.puntaje += puntajeBonusSimple;
		Instantiate(Resources.Load("Bonus"), posicionBonus, Quaternion.identity);
		moduloJuego.SendMessage("ocultarRespuestas");
	}
	
	private void mostrarBonusMega () {
		setPuntajes();
		GameManager.puntaje += puntajeBonusMega;
		Instantiate(Resources.Load("BonusMega"), posicionBonus, Quaternion.identity);
		moduloJuego.SendMessage("ocultarRespuestas");
	}
	
	private void setPuntajes () {
		// Bonus points are the question's points times the multiplier. Example: "100" gives 500
		// and 1000. int.Parse throws if puntajePregunta is not a whole number.
		puntajeBonusSimple = int.Parse(GameManager.puntajePregunta) * CANTIDAD_BONUS_SIMPLE;
		puntajeBonusMega = int.Parse(GameManager.puntajePregunta) * CANTIDAD_BONUS_MEGA;
	}
}
