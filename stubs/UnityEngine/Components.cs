// Stand-in for the Unity engine's components (renderers, texts, camera, animation, audio, 2D
// collider): they keep what they are given; nothing is drawn or heard, a played clip is printed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public string sortingLayerName;
		public int sortingOrder;
		public Material material = new Material();

		internal virtual Vector2 Medida => new Vector2(1, 1);

		/// <summary>Sized by the world scale (times the sprite's size); the game reads only the size.</summary>
		public Bounds bounds
		{
			get {
				Vector3 escala = transform.lossyScale;
				return new Bounds { size = new Vector3(escala.x * Medida.x, escala.y * Medida.y, escala.z) };
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = new Color(1, 1, 1, 1);

		internal override Vector2 Medida => sprite == null ? base.Medida : new Vector2(sprite.rect.width / sprite.pixelsPerUnit, sprite.rect.height / sprite.pixelsPerUnit);
	}

	public class Material
	{
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Texture2D : Object
	{
		public int width { get; }
		public int height { get; }

		public Texture2D(int ancho, int alto)
		{
			width = ancho;
			height = alto;
		}
	}

	public class Sprite : Object
	{
		internal Rect rect;
		internal float pixelsPerUnit;

		public static Sprite Create(Texture2D textura, Rect rect, Vector2 pivote, float pixelsPorUnidad) =>
			new Sprite { name = textura.name, rect = rect, pixelsPerUnit = pixelsPorUnidad };
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class GUIText : Component
	{
		public string text;
		public int fontSize;
	}

	public class Camera : Component
	{
		public float orthographicSize = 5;

		public static Camera main => Engine.Activos().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

		private float Unidad => 2 * orthographicSize / Screen.height;

		public Vector3 ScreenToWorldPoint(Vector3 p) =>
			new Vector3(transform.position.x + (p.x - Screen.width / 2f) * Unidad, transform.position.y + (p.y - Screen.height / 2f) * Unidad, p.z);

		internal Vector3 WorldToScreenPoint(Vector3 p) =>
			new Vector3((p.x - transform.position.x) / Unidad + Screen.width / 2f, (p.y - transform.position.y) / Unidad + Screen.height / 2f, p.z);
	}

	public class Collider2D : Component
	{
	}

	public class BoxCollider2D : Collider2D
	{
		/// <summary>1x1 times the world scale, centred on the position.</summary>
		internal bool Contiene(Vector2 p)
		{
			Vector3 escala = transform.lossyScale, centro = transform.position;
			return Math.Abs(p.x - centro.x) <= Math.Abs(escala.x) / 2 && Math.Abs(p.y - centro.y) <= Math.Abs(escala.y) / 2;
		}
	}

	public class Animation : Component
	{
		private readonly List<AnimationState> clips = new List<AnimationState>();

		public AnimationState this[string nombre] => clips.FirstOrDefault(c => c.name == nombre);

		/// <summary>Host: adds a clip of that length; evento is a method sent with SendMessage when a play of it ends.</summary>
		public Animation Clip(string nombre, float largo, string evento = null)
		{
			clips.Add(new AnimationState { name = nombre, length = largo, evento = evento, animacion = this });
			return this;
		}

		public bool Play() => Play(clips[0].name);

		public bool Play(string nombre)
		{
			AnimationState estado = this[nombre];
			if (estado == null || !gameObject.activeInHierarchy) return false;
			Engine.animaciones.RemoveAll(a => a.animacion == this && a != estado);
			if (!Engine.animaciones.Contains(estado)) Engine.animaciones.Add(estado);
			return true;
		}
	}

	public class AnimationState
	{
		public string name { get; internal set; }
		public float length { get; internal set; }
		public float speed = 1;
		public float normalizedTime;
		internal string evento;
		internal Animation animacion;

		/// <summary>One frame of play; at either end the play stops, rewinds and sends its event.</summary>
		internal void Avanzar()
		{
			if (!animacion.gameObject.activeInHierarchy) return;
			normalizedTime += length > 0 ? speed * Time.deltaTime / length : Math.Sign(speed + 0.5f);
			if (speed >= 0 ? normalizedTime < 1 : normalizedTime > 0) return;
			Engine.animaciones.Remove(this);
			normalizedTime = 0;
			if (evento != null) animacion.gameObject.SendMessage(evento);
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1;
		public bool isPlaying { get; private set; }

		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;

		public static void PlayClipAtPoint(AudioClip clip, Vector3 posicion) => Engine.Imprimir("Sonido: " + clip?.name);
	}
}
