// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform,
// MonoBehaviour): only the members the game's scripts and the host call, written from those callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		private string nombre;
		internal bool destruido;

		public virtual string name { get => nombre; set => nombre = value; }

		// As in Unity, a destroyed object counts as null.
		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destruido;
		public static bool operator ==(Object a, Object b) => (a || b) ? ReferenceEquals(a, b) : true;
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object b ? this == b : base.Equals(o);
		public override int GetHashCode() => base.GetHashCode();

		public static Object Instantiate(Object original) => Instantiate(original, null);
		/// <summary>
		/// The rotation argument is ignored here, unlike Unity, which applies it to the clone.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 posicion, Quaternion rotacion) => Instantiate(original, (Vector3?) posicion);

		private static Object Instantiate(Object original, Vector3? posicion)
		{
			// Only a Prefab from Resources.Load can be cloned here; a scene GameObject or a
			// component throws, unlike Unity, which copies any object.
			if (original is not Prefab prefab) throw new ArgumentException("The Object you want to instantiate is null or not a prefab.");
			return Engine.Construir(() => {
				GameObject raiz = prefab.constructor();
				raiz.name = prefab.name + "(Clone)";
				if (posicion.HasValue) raiz.transform.position = posicion.Value;
				return raiz;
			});
		}

		public static void Destroy(Object o) => Engine.Destruir(o);

		public static Object[] FindObjectsOfType(Type tipo)
		{
			Component[] hallados = Engine.Activos().SelectMany(g => g.componentes).Where(tipo.IsInstanceOfType).ToArray();
			Array arreglo = Array.CreateInstance(tipo, hallados.Length);
			Array.Copy(hallados, arreglo, hallados.Length);
			return (Object[]) arreglo;
		}
	}

	/// <summary>What Resources.Load hands back: a builder that Instantiate runs.</summary>
	internal class Prefab : Object
	{
		internal Func<GameObject> constructor;
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> componentes = new List<Component>();
		public string tag = "Untagged";
		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string nombre)
		{
			name = nombre;
			transform = new Transform { gameObject = this };
			componentes.Add(transform);
			Engine.Registrar(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			componentes.Add(c);
			if (c is MonoBehaviour b) Engine.Agregado(b);
			return c;
		}

		public T GetComponent<T>() => componentes.Where(c => !c.destruido).OfType<T>().FirstOrDefault();

		public void SetActive(bool valor)
		{
			bool antes = activeInHierarchy;
			activeSelf = valor;
			if (antes != activeInHierarchy) Engine.CambioActivo(this, !antes);
		}

		public void SendMessage(string metodo) => Engine.Mensaje(this, metodo, 0, null);
		public void SendMessage(string metodo, object valor) => Engine.Mensaje(this, metodo, 1, valor);

		/// <summary>
		/// The name is matched whole against active objects only, so a path such as "Parent/Child"
		/// finds nothing, unlike Unity, which follows it.
		/// </summary>
		public static GameObject Find(string nombre) => Engine.Activos().FirstOrDefault(g => g.name == nombre);
		public static GameObject[] FindGameObjectsWithTag(string etiqueta) => Engine.Activos().Where(g => g.tag == etiqueta).ToArray();
		public static GameObject FindGameObjectWithTag(string etiqueta) => FindGameObjectsWithTag(etiqueta).FirstOrDefault();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public void SendMessage(string metodo) => gameObject.SendMessage(metodo);
		public void SendMessage(string metodo, object valor) => gameObject.SendMessage(metodo, valor);
	}

	/// <summary>Position is world; a child moves with its parent (position = parent's position plus local).</summary>
	public class Transform : Component
	{
		private Transform padre;
		internal readonly List<Transform> hijos = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 position
		{
			// World position is the parent's position plus the local one, ignoring the parent's
			// scale and rotation, unlike Unity, which scales and rotates the local offset.
			get => padre == null ? localPosition : padre.position + localPosition;
			set => localPosition = padre == null ? value : value - padre.position;
		}

		public Transform parent
		{
			get => padre;
			set {
				Vector3 mundo = position;
				padre?.hijos.Remove(this);
				padre = value;
				padre?.hijos.Add(this);
				position = mundo;
			}
		}

		internal Vector3 lossyScale
		{
			get {
				Vector3 escala = padre == null ? new Vector3(1, 1, 1) : padre.lossyScale;
				return new Vector3(escala.x * localScale.x, escala.y * localScale.y, escala.z * localScale.z);
			}
		}

		public Transform FindChild(string nombre) => hijos.FirstOrDefault(h => h.gameObject && h.name == nombre);

		/// <summary>This object and its descendants; with soloActivos, only through children that are active themselves.</summary>
		internal IEnumerable<GameObject> Arbol(bool soloActivos) =>
			new[] { gameObject }.Concat(hijos.Where(h => !soloActivos || h.gameObject.activeSelf).SelectMany(h => h.Arbol(soloActivos)));
	}

	public class MonoBehaviour : Component
	{
		internal bool despierto, iniciado;

		public Coroutine StartCoroutine(IEnumerator rutina) => Engine.IniciarRutina(this, rutina);

		public Coroutine StartCoroutine(string metodo)
		{
			var m = Engine.Metodo(GetType(), metodo, 0);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) {
				Engine.Error(new UnityException("Coroutine '" + metodo + "' couldn't be started!"));
				return null;
			}
			return StartCoroutine((IEnumerator) m.Invoke(this, null));
		}

		public void StopAllCoroutines() => Engine.DetenerRutinas(r => r.dueño == this);

		public void Invoke(string metodo, float segundos) => Engine.Despues(segundos, this, () => Engine.Llamar(this, metodo, 0, null));

		public static void print(object mensaje) => Engine.Imprimir(mensaje?.ToString());
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour dueño;
		internal IEnumerator rutina;
		internal float hasta;
		internal long desdeFrame;
		internal bool viva = true;
	}
}
