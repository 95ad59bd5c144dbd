// Stand-in for the Unity engine's WWW and WWWForm: a real HTTP request (GET, or POST of the form),
// done when the WWW is made. WWW_PROXY, when set, names the HTTP proxy that requests go through.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> campos = new List<KeyValuePair<string, string>>();

		public void AddField(string campo, string valor) => campos.Add(new KeyValuePair<string, string>(campo, valor));
		public void AddField(string campo, int valor) => AddField(campo, valor.ToString());
	}

	public class WWW
	{
		private static readonly Dictionary<string, HttpClient> clientes = new Dictionary<string, HttpClient>();
		private readonly byte[] cuerpo = new byte[0];
		private readonly string url;

		public string text { get; } = "";
		/// <summary>Null on success; the status or the failure otherwise.</summary>
		public string error { get; }

		public WWW(string url) : this(url, null)
		{
		}

		public WWW(string url, WWWForm formulario)
		{
			this.url = url;
			try {
				HttpClient cliente = Cliente();
				HttpResponseMessage respuesta = formulario == null
					? cliente.GetAsync(url).Result
					: cliente.PostAsync(url, new FormUrlEncodedContent(formulario.campos)).Result;
				cuerpo = respuesta.Content.ReadAsByteArrayAsync().Result;
				text = Encoding.UTF8.GetString(cuerpo);
				if (!respuesta.IsSuccessStatusCode) error = (int) respuesta.StatusCode + " " + respuesta.ReasonPhrase;
			} catch (Exception e) {
				error = e.GetBaseException().Message;
			}
		}

		/// <summary>The body as a texture named after the file; width and height come from a PNG header.</summary>
		public Texture2D texture
		{
			get {
				bool png = cuerpo.Length >= 24 && cuerpo[1] == 'P' && cuerpo[2] == 'N' && cuerpo[3] == 'G';
				return new Texture2D(png ? Entero(16) : 8, png ? Entero(20) : 8) { name = url.Substring(url.LastIndexOf('/') + 1) };
			}
		}

		private int Entero(int i) => cuerpo[i] << 24 | cuerpo[i + 1] << 16 | cuerpo[i + 2] << 8 | cuerpo[i + 3];

		private static HttpClient Cliente()
		{
			string proxy = Environment.GetEnvironmentVariable("WWW_PROXY") ?? "";
			lock (clientes) {
				if (!clientes.TryGetValue(proxy, out HttpClient cliente)) {
					HttpClientHandler manejador = new HttpClientHandler { UseProxy = proxy != "" };
					if (proxy != "") manejador.Proxy = new WebProxy(proxy);
					clientes[proxy] = cliente = new HttpClient(manejador) { Timeout = TimeSpan.FromSeconds(20) };
				}
				return cliente;
			}
		}
	}
}
