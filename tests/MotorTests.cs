/*
 * Engine-level checks: a camera change by message leaves only the module at that x active and logs
 * no errors. A coroutine started through SendMessage resumes after its waits.
 */
using UnityEngine;
using Xunit;

public class MotorTests
{
	[Fact]
	public void CambiarCamaraPorMensajeDejaActivoSoloElModuloDeEsaX()
	{
		Partida.Empezar();
		Camera.main.SendMessage("cambiarCamara", -10);

		Assert.Equal(-10, ControladorCamara.POSICION_ACTUAL);
		Assert.Equal(-10, Camera.main.transform.position.x);
		Assert.True(Partida.Activo("Apps"));
		Assert.False(Partida.Activo("Presentacion") || Partida.Activo("Categorias") || Partida.Activo("Juego"));
		Assert.Empty(Engine.Errores);
	}

	[Fact]
	public void LasCorrutinasAlcanzadasPorMensajeSiguenTrasSusEsperas()
	{
		Partida.Empezar();
		// OnEnable of Apps sends getApps, which downloads and then sends inicializar, which waits
		// between blocks.
		Camera.main.SendMessage("cambiarCamara", -10);
		// After 0.2 seconds only the first app block exists, and a further second brings all
		// three.
		Engine.Correr(0.2f);
		Assert.Single(Object.FindObjectsOfType(typeof(BloqueApp)));
		Engine.Correr(1);
		Assert.Equal(3, Object.FindObjectsOfType(typeof(BloqueApp)).Length);
	}
}
