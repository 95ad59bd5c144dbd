using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using GooglePlayGames;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game as a user runs it: the server stand-in in-process on a free port, reached through
/// WWW_PROXY, and the scene Main that example/ builds, driven by the host's typed lines.
/// </summary>
public static class Partida
{
	public const string PAQUETE_AD = "com.ejemplo.juegodeprueba4";
	public static readonly Servidor Servidor = new Servidor();
	public static readonly string Proxy = "http://127.0.0.1:" + Servidor.Puerto;

	static Partida()
	{
		Escenas.Registrar();
	}

	/// <summary>Empty prefs (the promoted app already taken unless asked) and the state a new process has.</summary>
	public static void Preparar(bool conAnuncio = false, string proxy = null)
	{
		Environment.SetEnvironmentVariable("WWW_PROXY", proxy ?? Proxy);
		PlayerPrefs.DeleteAll();
		if (!conAnuncio) PlayerPrefs.SetInt(PAQUETE_AD, 1);
		GameManager.popup = false;
		PlayGamesPlatform.SignInRefused = false;
		Engine.Errores.Clear();
		Engine.Impreso.Clear();
		Engine.Salir = false;
	}

	/// <summary>Main loaded afresh, three seconds run.</summary>
	public static void Empezar(bool conAnuncio = false, string proxy = null)
	{
		Preparar(conAnuncio, proxy);
		Cargar();
	}

	public static void Cargar()
	{
		Engine.CargarEscena("Main");
		Engine.Correr(3);
	}

	/// <summary>From the title screen to the round of that category.</summary>
	public static void Jugar(string categoria = "Categoria1")
	{
		Hacer("tocar BotonJugar", "tocar " + categoria, "esperar 1");
	}

	/// <summary>Taps a right or a wrong answer and, unless told, waits for the result to go.</summary>
	public static void Responder(bool bien, string espera = "1.5")
	{
		GameObject bloque = GameObject.FindGameObjectsWithTag("BloqueRespuesta")
			.First(b => (b.GetComponent<BloqueRespuesta>().textoRespuesta == GameManager.respuestaCorrecta) == bien);
		Hacer("tocar Juego/" + bloque.name, "esperar " + espera);
	}

	public static void Hacer(params string[] lineas)
	{
		foreach (string linea in lineas) Program.Ejecutar(linea);
	}

	/// <summary>The text shown by an active object (TextMesh or GUIText), found as the host's tap finds it.</summary>
	public static string Texto(string ruta)
	{
		GameObject g = Program.Buscar(ruta);
		return g.GetComponent<TextMesh>()?.text ?? g.GetComponent<GUIText>().text;
	}

	public static bool Activo(string nombre) => GameObject.Find(nombre) != null;

	public static string Sprite(string ruta) => Program.Buscar(ruta).GetComponent<SpriteRenderer>().sprite.name;

	public static bool Impreso(string linea) => Engine.Impreso.Contains(linea);
}

/// <summary>A server for answers that datos.json can't give: each path under paneltrivia/ given answers
/// its text, any other a 404.</summary>
public sealed class ServidorFalso : IDisposable
{
	private readonly WebApplication app;
	public readonly string Proxy;

	public ServidorFalso(params (string ruta, string texto)[] respuestas)
	{
		Dictionary<string, string> porRuta = respuestas.ToDictionary(r => "/apps/paneltrivia/" + r.ruta, r => r.texto);
		WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
		builder.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, 0));
		app = builder.Build();
		app.Run(c => porRuta.TryGetValue(c.Request.Path, out string texto) ? c.Response.WriteAsync(texto) : Results.NotFound().ExecuteAsync(c));
		app.StartAsync().Wait();
		Proxy = app.Urls.First();
	}

	public void Dispose() => app.StopAsync().Wait();
}
