// Stand-in for the game's web server: serves request/categorias, request/preguntas, request/apps,
// request/ads and img/ under /apps/paneltrivia/ from datos.json. Any Host is answered, and so are
// requests in proxy form, since the game reaches it through an HTTP proxy.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

public class Servidor : IDisposable
{
	/// <summary>A 64x64 white PNG, served for every image.</summary>
	private static readonly byte[] imagen = Convert.FromBase64String(
		"iVBORw0KGgoAAAANSUhEUgAAAEAAAABACAIAAAAlC+aJAAAAS0lEQVR42u3PMQ0AAAwDoPo33UrYvQQckD4XAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAYHLAMpT0sIcNbcEAAAAAElFTkSuQmCC");
	private static readonly JsonSerializerOptions opciones = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
	private readonly JsonNode datos = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "datos.json")));
	private readonly WebApplication app;

	public int Puerto { get; }

	public Servidor(int puerto = 0)
	{
		WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
		builder.Logging.ClearProviders();
		builder.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, puerto));
		app = builder.Build();
		RouteGroupBuilder raiz = app.MapGroup("/apps/paneltrivia");
		string paquete = (string) datos["paquete"];
		raiz.MapGet("/request/categorias/{p}", (string p) => p == paquete ? Json("categorias") : Results.Text("false"));
		raiz.MapPost("/request/preguntas/{p}", (string p, HttpRequest req) => p == paquete ? Preguntas(req.Form) : Results.Text("false"));
		raiz.MapGet("/request/apps", () => Json("apps"));
		raiz.MapGet("/request/ads", () => Json("ads"));
		raiz.MapGet("/img/{**ruta}", () => Results.Bytes(imagen, "image/png"));
		app.StartAsync().Wait();
		Puerto = puerto != 0 ? puerto : new Uri(app.Services.GetRequiredService<IServer>()
			.Features.Get<IServerAddressesFeature>().Addresses.First()).Port;
	}

	/// <summary>{"clave": the list of datos.json under that key}.</summary>
	private IResult Json(string clave) => Json(new JsonObject { [clave] = datos[clave].DeepClone() });

	private static IResult Json(JsonObject objeto) => Results.Text(objeto.ToJsonString(opciones), "application/json; charset=utf-8");

	/// <summary>Up to cantidad questions of the category not yet served; when fewer are left, all of the
	/// category (the unserved first) and borrar true.</summary>
	private IResult Preguntas(IFormCollection form)
	{
		int.TryParse(form["cantidad"], out int cantidad);
		HashSet<string> repetidas = new HashSet<string>(((string) form["preguntas_repetidas"] ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries));
		List<JsonNode> deCategoria = datos["preguntas"].AsArray().Where(q => q["categoria"].ToString() == form["categoria"]).ToList();
		List<JsonNode> nuevas = deCategoria.Where(q => !repetidas.Contains(q["id"].ToString())).ToList();
		bool borrar = nuevas.Count < cantidad;
		IEnumerable<JsonNode> servidas = borrar ? nuevas.Concat(deCategoria.Except(nuevas)) : nuevas;
		JsonArray preguntas = new JsonArray(servidas.Take(Math.Max(cantidad, 0)).Select(q => q.DeepClone()).ToArray());
		return Json(new JsonObject { ["preguntas"] = preguntas, ["borrar"] = borrar });
	}

	public void Dispose()
	{
		app.StopAsync().Wait();
		((IDisposable) app).Dispose();
	}

	public static void Main(string[] args)
	{
		using (Servidor servidor = new Servidor(args.Length > 0 ? int.Parse(args[0]) : 8080)) {
			Console.WriteLine("Servidor en http://127.0.0.1:" + servidor.Puerto);
			// The host's console lifetime turns Ctrl+C and SIGTERM into a stop request.
			servidor.app.Lifetime.ApplicationStopping.WaitHandle.WaitOne();
		}
	}
}
