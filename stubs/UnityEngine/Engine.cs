// Stand-in for the Unity player's loop. The host registers scenes and prefabs as builders, loads a
// scene, feeds touches and keys and runs frames of 1/30 s: Start where due, Update, coroutines and
// Invoke timers, animations, then the Destroy calls of the frame. What the device would show is
// printed; an exception in a callback is printed and kept, and the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float DURACION_FRAME = 1 / 30f;
		public static readonly Dictionary<string, Action> Escenas = new Dictionary<string, Action>();
		public static readonly Dictionary<string, Func<GameObject>> Prefabs = new Dictionary<string, Func<GameObject>>();
		public static readonly List<Exception> Errores = new List<Exception>();
		public static readonly List<string> Impreso = new List<string>();
		public static bool Salir { get; set; }

		private static readonly List<GameObject> objetos = new List<GameObject>();
		private static readonly List<MonoBehaviour> pendientes = new List<MonoBehaviour>();
		private static readonly List<Coroutine> rutinas = new List<Coroutine>();
		private static readonly List<(float hora, MonoBehaviour dueño, Action accion)> timers = new List<(float, MonoBehaviour, Action)>();
		private static readonly List<Object> porDestruir = new List<Object>();
		internal static readonly List<AnimationState> animaciones = new List<AnimationState>();
		private static readonly Dictionary<(Type, string, int), MethodInfo> metodos = new Dictionary<(Type, string, int), MethodInfo>();
		private static Touch[] toquesSiguientes = new Touch[0];
		private static readonly HashSet<KeyCode> teclasSiguientes = new HashSet<KeyCode>();
		private static int construyendo;
		private static long frame;
		internal static string nivelPendiente;

		// ---------------------------------------------------------------- host

		/// <summary>Destroys every object and runs the scene's builder.</summary>
		public static void CargarEscena(string nombre)
		{
			foreach (GameObject g in objetos) Marcar(g);
			objetos.Clear();
			rutinas.Clear();
			timers.RemoveAll(t => t.dueño is not null);
			porDestruir.Clear();
			animaciones.Clear();
			pendientes.Clear();
			Application.loadedLevelName = nombre;
			Construir(() => { Escenas[nombre](); return 0; });
		}

		/// <summary>A touch over a world point for the next frame.</summary>
		public static void Tocar(Vector3 mundo, TouchPhase fase) =>
			toquesSiguientes = new[] { new Touch { position = Camera.main.WorldToScreenPoint(mundo), phase = fase } };

		/// <summary>A key held during the next frame and released in the one after.</summary>
		public static void Tecla(KeyCode tecla) => teclasSiguientes.Add(tecla);

		public static void Correr(float segundos)
		{
			for (int i = (int) Math.Round(segundos / DURACION_FRAME); i > 0 && !Salir; i--) Frame();
		}

		public static IEnumerable<GameObject> Activos() => objetos.Where(g => g.activeInHierarchy);

		public static void Frame()
		{
			frame++;
			// deltaTime is always the fixed 1/30 s times timeScale, unlike Unity, where it follows
			// the real time the last frame took.
			Time.deltaTime = DURACION_FRAME * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.teclasArriba = Input.teclas;
			Input.teclas = new HashSet<KeyCode>(teclasSiguientes);
			teclasSiguientes.Clear();
			Input.toques = toquesSiguientes;
			toquesSiguientes = new Touch[0];

			foreach (MonoBehaviour b in Comportamientos().Where(b => b.despierto && !b.iniciado).ToList()) {
				if (!Vive(b)) continue;
				b.iniciado = true;
				Llamar(b, "Start", 0, null);
			}
			foreach (MonoBehaviour b in Comportamientos().ToList())
				if (b.iniciado && Vive(b)) Llamar(b, "Update", 0, null);
			foreach (Coroutine r in rutinas.ToList())
				if (r.viva && r.desdeFrame < frame && Time.time >= r.hasta) Avanzar(r);
			rutinas.RemoveAll(r => !r.viva);
			foreach (var t in timers.Where(t => Time.time >= t.hora).ToList()) {
				timers.Remove(t);
				if (t.dueño is null || t.dueño) Proteger(t.accion);
			}
			foreach (AnimationState a in animaciones.ToList()) a.Avanzar();
			foreach (Object o in porDestruir.ToList()) Eliminar(o);
			porDestruir.Clear();
			if (nivelPendiente != null) {
				string nivel = nivelPendiente;
				nivelPendiente = null;
				CargarEscena(nivel);
			}
		}

		// ---------------------------------------------------------------- objects

		internal static void Registrar(GameObject g) => objetos.Add(g);

		/// <summary>Awake and OnEnable of what a builder makes run when it returns, in creation order.</summary>
		internal static T Construir<T>(Func<T> constructor)
		{
			construyendo++;
			try {
				return constructor();
			} finally {
				if (--construyendo == 0) {
					List<MonoBehaviour> lista = pendientes.ToList();
					pendientes.Clear();
					foreach (MonoBehaviour b in lista)
						if (!b.despierto && Vive(b)) Despertar(b);
				}
			}
		}

		internal static void Agregado(MonoBehaviour b)
		{
			if (construyendo > 0) pendientes.Add(b);
			else if (Vive(b)) Despertar(b);
		}

		private static void Despertar(MonoBehaviour b)
		{
			b.despierto = true;
			Llamar(b, "Awake", 0, null);
			if (Vive(b)) Llamar(b, "OnEnable", 0, null);
		}

		internal static void CambioActivo(GameObject g, bool activo)
		{
			// Deactivation here only stops the coroutines of objects that are no longer active; no
			// OnDisable is sent, unlike Unity, which calls it on each enabled behaviour.
			if (!activo) {
				DetenerRutinas(r => !r.dueño.gameObject.activeInHierarchy);
				return;
			}
			foreach (GameObject h in g.transform.Arbol(true).ToList())
				foreach (MonoBehaviour b in h.componentes.OfType<MonoBehaviour>().Where(b => !b.destruido).ToList()) {
					if (b.despierto) Llamar(b, "OnEnable", 0, null);
					else if (construyendo == 0) Despertar(b);
				}
		}

		internal static void Destruir(Object o)
		{
			if (o) porDestruir.Add(o);
		}

		/// <summary>
		/// Removal here sends no OnDisable or OnDestroy, unlike Unity, which calls both on the
		/// destroyed behaviours.
		/// </summary>
		private static void Eliminar(Object o)
		{
			// Destroying a Transform is silently ignored here, unlike Unity, which logs an error.
			if (o is Component c && c is not Transform) {
				c.destruido = true;
				c.gameObject.componentes.Remove(c);
			} else if (o is GameObject g && g) {
				foreach (GameObject h in g.transform.Arbol(false)) {
					Marcar(h);
					objetos.Remove(h);
				}
				g.transform.parent?.hijos.Remove(g.transform);
			}
			DetenerRutinas(r => r.dueño.destruido);
			animaciones.RemoveAll(a => a.animacion.destruido);
		}

		private static void Marcar(GameObject g)
		{
			g.destruido = true;
			foreach (Component c in g.componentes) c.destruido = true;
		}

		private static IEnumerable<MonoBehaviour> Comportamientos() => objetos.SelectMany(g => g.componentes).OfType<MonoBehaviour>();

		private static bool Vive(MonoBehaviour b) => !b.destruido && b.gameObject.activeInHierarchy;

		// ---------------------------------------------------------------- messages

		internal static MethodInfo Metodo(Type tipo, string nombre, int parametros)
		{
			if (metodos.TryGetValue((tipo, nombre, parametros), out MethodInfo hallado)) return hallado;
			for (Type t = tipo; hallado == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				hallado = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == nombre && m.GetParameters().Length == parametros);
			return metodos[(tipo, nombre, parametros)] = hallado;
		}

		/// <summary>Calls the method if the behaviour has it; one that returns IEnumerator runs as a coroutine.</summary>
		internal static bool Llamar(MonoBehaviour b, string nombre, int parametros, object valor)
		{
			MethodInfo m = Metodo(b.GetType(), nombre, parametros) ?? (parametros == 1 ? Metodo(b.GetType(), nombre, 0) : null);
			if (m == null) return false;
			object resultado = null;
			Proteger(() => resultado = m.Invoke(b, m.GetParameters().Length == 1 ? new[] { valor } : null));
			if (resultado is IEnumerator rutina) b.StartCoroutine(rutina);
			return true;
		}

		internal static void Mensaje(GameObject g, string nombre, int parametros, object valor)
		{
			bool recibido = false;
			if (g.activeInHierarchy)
				foreach (MonoBehaviour b in g.componentes.OfType<MonoBehaviour>().ToList())
					recibido |= Llamar(b, nombre, parametros, valor);
			if (!recibido) Error(new UnityException("SendMessage " + nombre + " has no receiver!"));
		}

		// ---------------------------------------------------------------- coroutines and timers

		internal static Coroutine IniciarRutina(MonoBehaviour b, IEnumerator rutina)
		{
			Coroutine r = new Coroutine { dueño = b, rutina = rutina };
			if (rutina == null) return r;
			if (!b.gameObject.activeInHierarchy) {
				Error(new UnityException("Coroutine couldn't be started because the game object '" + b.name + "' is inactive!"));
				return null;
			}
			rutinas.Add(r);
			Avanzar(r);
			return r;
		}

		private static void Avanzar(Coroutine r)
		{
			object espera = null;
			try {
				if (!r.rutina.MoveNext()) {
					r.viva = false;
					return;
				}
				espera = r.rutina.Current;
			} catch (Exception e) {
				r.viva = false;
				Error(e);
			}
			r.desdeFrame = frame;
			// Any yielded value other than WaitForSeconds resumes on the next frame, including a
			// Coroutine, unlike Unity, which waits for a yielded coroutine to finish.
			r.hasta = espera is WaitForSeconds w ? Time.time + w.segundos : 0;
		}

		internal static void DetenerRutinas(Func<Coroutine, bool> condicion)
		{
			foreach (Coroutine r in rutinas.Where(condicion)) r.viva = false;
			rutinas.RemoveAll(r => !r.viva);
		}

		/// <summary>Runs the action after that many seconds of game time, unless its owner is destroyed.</summary>
		internal static void Despues(float segundos, MonoBehaviour dueño, Action accion) => timers.Add((Time.time + segundos, dueño, accion));

		// ---------------------------------------------------------------- output

		private static void Proteger(Action accion)
		{
			try {
				accion();
			} catch (Exception e) {
				Error(e is TargetInvocationException t ? t.InnerException : e);
			}
		}

		internal static void Error(Exception e)
		{
			Errores.Add(e);
			Console.WriteLine("Error: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
		}

		internal static void Imprimir(string linea)
		{
			Impreso.Add(linea);
			Console.WriteLine(linea);
		}
	}
}
