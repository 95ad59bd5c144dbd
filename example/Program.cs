// The host: what the Unity player does. It builds the scenes and prefabs (Escenas), loads Splash,
// runs frames, turns typed lines into touches and keys, and prints the screen.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Escenas.Registrar();
		Engine.CargarEscena("Splash");
		string linea;
		while (!Engine.Salir && (linea = Console.ReadLine()) != null) Ejecutar(linea);
	}

	/// <summary>One typed line; each but "ver" is followed by one second of frames.</summary>
	public static void Ejecutar(string linea)
	{
		string[] partes = linea.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		GameObject objeto = partes.Length > 1 ? Buscar(partes[1]) : null;
		if (objeto == null && (linea.StartsWith("tocar ") || linea.StartsWith("arrastrar "))) {
			Console.WriteLine("No hay un objeto activo " + partes[1]);
			return;
		}
		switch (partes.FirstOrDefault()) {
			case "tocar":
				Engine.Tocar(objeto.transform.position, TouchPhase.Began);
				break;
			case "arrastrar" when partes.Length > 2:
				Engine.Tocar(objeto.transform.position, TouchPhase.Began);
				Engine.Frame();
				Engine.Tocar(objeto.transform.position + new Vector3(0, Numero(partes[2])), TouchPhase.Moved);
				break;
			case "tecla":
				Engine.Tecla(Enum.Parse<KeyCode>(partes[1]));
				break;
			case "esperar":
				Engine.Correr(Numero(partes[1]));
				return;
			case "ver":
				Ver();
				return;
			default:
				Console.WriteLine("? tocar NOMBRE | arrastrar NOMBRE DY | tecla NOMBRE | esperar S | ver");
				return;
		}
		Engine.Correr(1);
	}

	/// <summary>The newest active object of that name, or a path such as BotonLogin/boton.</summary>
	public static GameObject Buscar(string ruta)
	{
		GameObject objeto = Engine.Activos().LastOrDefault(g => g.name == ruta);
		if (objeto != null || !ruta.Contains('/')) return objeto;
		string[] partes = ruta.Split('/');
		Transform t = Engine.Activos().LastOrDefault(g => g.name == partes[0])?.transform;
		foreach (string parte in partes.Skip(1)) t = t?.FindChild(parte);
		return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
	}

	private static string Ruta(Transform t) => (t.parent == null ? "" : Ruta(t.parent) + "/") + t.name;

	private static float Numero(string texto) => float.Parse(texto, CultureInfo.InvariantCulture);

	/// <summary>The camera's x, then each active object's text, sprite or playing music.</summary>
	private static void Ver()
	{
		Console.WriteLine("camara: " + Camera.main.transform.position.x);
		foreach (GameObject g in Engine.Activos()) {
			string texto = g.GetComponent<TextMesh>()?.text ?? g.GetComponent<GUIText>()?.text;
			AudioSource audio = g.GetComponent<AudioSource>();
			if (audio != null && audio.isPlaying) texto = "musica " + audio.clip.name;
			else if (string.IsNullOrEmpty(texto)) texto = g.GetComponent<SpriteRenderer>()?.sprite?.name;
			Renderer renderer = g.GetComponent<Renderer>();
			if (renderer != null && renderer.material.color.a < 1) texto = (texto + " (alfa " + renderer.material.color.a + ")").Trim();
			if (!string.IsNullOrEmpty(texto)) Console.WriteLine(Ruta(g.transform) + ": " + texto.Replace("\n", " "));
		}
	}
}
