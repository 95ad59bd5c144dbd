// Stand-in for the Unity engine's static services: application, resources, prefs, time, screen,
// input and 2D raycasts, as the game calls them; the host feeds the input through Engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static bool isEditor => false;

		/// <summary>Loads the scene at the end of the frame.</summary>
		public static void LoadLevel(string nombre) => Engine.nivelPendiente = nombre;

		public static void OpenURL(string url) => Engine.Imprimir("OpenURL: " + url);

		public static void Quit()
		{
			Engine.Imprimir("Quit");
			Engine.Salir = true;
		}
	}

	public static class Resources
	{
		public static Object Load(string nombre) =>
			Engine.Prefabs.TryGetValue(nombre, out Func<GameObject> constructor) ? new Prefab { name = nombre, constructor = constructor } : null;
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, object> valores = new Dictionary<string, object>();

		public static int GetInt(string clave) => valores.TryGetValue(clave, out object v) && v is int i ? i : 0;
		public static void SetInt(string clave, int valor) => valores[clave] = valor;
		public static string GetString(string clave) => valores.TryGetValue(clave, out object v) && v is string s ? s : "";
		public static void SetString(string clave, string valor) => valores[clave] = valor;
		public static bool HasKey(string clave) => valores.ContainsKey(clave);
		public static void DeleteAll() => valores.Clear();
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1;
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at 800x480, unlike Unity, which reports the real screen.
		/// </summary>
		public static int width => 800;
		public static int height => 480;
	}

	public enum KeyCode
	{
		Escape = 27,
		Space = 32
	}

	public enum TouchPhase
	{
		Began,
		Moved
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static Touch[] toques = new Touch[0];
		internal static HashSet<KeyCode> teclas = new HashSet<KeyCode>(), teclasArriba = new HashSet<KeyCode>();

		public static int touchCount => toques.Length;
		public static Touch GetTouch(int indice) => toques[indice];
		public static bool GetKey(KeyCode tecla) => teclas.Contains(tecla);
		public static bool GetKeyUp(KeyCode tecla) => teclasArriba.Contains(tecla);
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
	}

	public static class Physics2D
	{
		/// <summary>The collider under the point, the newest object first.</summary>
		public static RaycastHit2D Raycast(Vector2 origen, Vector2 direccion) => new RaycastHit2D {
			collider = Engine.Activos().Reverse().Select(g => g.GetComponent<BoxCollider2D>()).FirstOrDefault(c => c != null && c.Contiene(origen))
		};
	}

	public sealed class WaitForSeconds
	{
		internal readonly float segundos;

		public WaitForSeconds(float segundos) => this.segundos = segundos;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}

	public class UnityException : Exception
	{
		public UnityException(string mensaje) : base(mensaje)
		{
		}
	}
}
