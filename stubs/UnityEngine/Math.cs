// Stand-in for the Unity engine's value types and math helpers, with the members the game uses.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public static Vector2 zero => new Vector2(0, 0);

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
	}

	public struct Vector3
	{
		public float x, y, z;
		public static Vector3 zero => new Vector3(0, 0, 0);

		public Vector3(float x, float y, float z = 0)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
		public static Vector3 operator /(Vector3 a, float f) => new Vector3(a.x / f, a.y / f, a.z / f);
	}

	public struct Quaternion
	{
		public static Quaternion identity => new Quaternion();
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Rect
	{
		public float width, height;

		/// <summary>
		/// The x and y arguments are dropped and only the size is kept, unlike Unity's Rect, which
		/// also stores the position.
		/// </summary>
		public Rect(float x, float y, float ancho, float alto)
		{
			width = ancho;
			height = alto;
		}
	}

	public struct Bounds
	{
		public Vector3 size;
	}

	public static class Mathf
	{
		// As in Unity, no check that min is below max.
		public static float Clamp(float valor, float min, float max) => valor < min ? min : valor > max ? max : valor;
		public static int Clamp(int valor, int min, int max) => valor < min ? min : valor > max ? max : valor;
	}

	public static class Random
	{
		private static readonly System.Random azar = new System.Random();

		/// <summary>From min, up to max excluded.</summary>
		public static int Range(int min, int max) => azar.Next(min, max);
	}
}
