using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game as a user runs it: the server stand-in in-process on a free port, reached through
/// WWW_PROXY, and the scene Main that example/ builds, driven by the host's typed lines.
/// </summary>
public static class Partida
{
	public const string PAQUETE_AD = "com.zalrovan.PalabrasCruzadas";
	public static readonly Servidor Servidor = new Servidor();
	public static readonly string Proxy = "http://127.0.0.1:" + Servidor.Puerto;

	static Partida()
	{
		Escenas.Registrar();
	}

	/// <summary>Main loaded afresh on empty prefs (the promoted app already taken unless asked), three seconds run.</summary>
	public static void Empezar(bool conAnuncio = false, string proxy = null)
	{
		Environment.SetEnvironmentVariable("WWW_PROXY", proxy ?? Proxy);
		PlayerPrefs.DeleteAll();
		if (!conAnuncio) PlayerPrefs.SetInt(PAQUETE_AD, 1);
		Engine.Errores.Clear();
		Engine.Impreso.Clear();
		Engine.Salir = false;
		Engine.CargarEscena("Main");
		Engine.Correr(3);
	}

	public static void Hacer(params string[] lineas)
	{
		foreach (string linea in lineas) Program.Ejecutar(linea);
	}

	/// <summary>The text shown by an active object (TextMesh or GUIText).</summary>
	public static string Texto(string nombre)
	{
		GameObject g = Engine.Activos().Last(o => o.name == nombre);
		return g.GetComponent<TextMesh>()?.text ?? g.GetComponent<GUIText>().text;
	}

	public static bool Activo(string nombre) => GameObject.Find(nombre) != null;

	public static bool Impreso(string linea) => Engine.Impreso.Contains(linea);
}
