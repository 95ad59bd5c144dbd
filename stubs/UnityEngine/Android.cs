// Stand-in for the Unity engine's Android Java bridge: an intent keeps its action, type and extras,
// and starting an activity prints that intent, as the device would show it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		private string accion, tipo;
		private readonly Dictionary<string, object> extras = new Dictionary<string, object>();

		public AndroidJavaObject(string clase, params object[] argumentos)
		{
		}

		public T Call<T>(string metodo, params object[] argumentos)
		{
			switch (metodo) {
				case "setAction": accion = (string) argumentos[0]; break;
				case "setType": tipo = (string) argumentos[0]; break;
				case "putExtra": extras[(string) argumentos[0]] = argumentos[1]; break;
			}
			return (T) (object) this;
		}

		public void Call(string metodo, params object[] argumentos)
		{
			if (metodo == "startActivity") Engine.Imprimir("Android: " + argumentos[0]);
		}

		public override string ToString() =>
			"[" + accion + (tipo == null ? "" : " " + tipo) + string.Concat(extras.Select(e => " " + e.Key + "=" + e.Value)) + "]";
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string clase) : base(clase)
		{
		}

		/// <summary>ACTION_X and EXTRA_X of Intent, and the player's currentActivity.</summary>
		public T GetStatic<T>(string campo)
		{
			if (campo == "currentActivity") return (T) (object) new AndroidJavaObject("android.app.Activity");
			string[] partes = campo.Split('_', 2);
			return (T) (object) ("android.intent." + partes[0].ToLowerInvariant() + "." + partes[1]);
		}

		/// <summary>Intent.createChooser(intent, title).</summary>
		public T CallStatic<T>(string metodo, params object[] argumentos)
		{
			AndroidJavaObject selector = new AndroidJavaObject("android.content.Intent");
			selector.Call<AndroidJavaObject>("setAction", "android.intent.action.CHOOSER");
			selector.Call<AndroidJavaObject>("putExtra", "android.intent.extra.TITLE", argumentos[1]);
			return selector.Call<T>("putExtra", "android.intent.extra.INTENT", argumentos[0]);
		}
	}
}
