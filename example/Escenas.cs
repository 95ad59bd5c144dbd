// The host's part of the game: the scenes "Splash" and "Main" and the prefabs that the scripts load,
// with the objects, names, tags, children, clips and public fields that the scripts look up, wired
// as the Unity inspector would. Art and sounds are blank placeholders that carry only a name.
using UnityEngine;

public static class Escenas
{
	/// <summary>
	/// Fills two tables in Engine: the scene builders, and the prefab builders keyed by the strings
	/// the scripts pass to Resources.Load, such as "BloqueRespuesta", "PopupSalir" and "Store" in
	/// ControladorJuego.
	/// </summary>
	public static void Registrar()
	{
		Engine.Escenas["Splash"] = Splash;
		Engine.Escenas["Main"] = Principal;
		Engine.Prefabs["fondoNegro"] = FondoNegro;
		Engine.Prefabs["BloqueApp"] = BloqueApp;
		// Both bonus keys share one builder, and the lambda fixes its tipo. So "Bonus" builds with
		// "simple" and "BonusMega" with "mega".
		Engine.Prefabs["Bonus"] = () => Bonus("simple");
		Engine.Prefabs["BonusMega"] = () => Bonus("mega");
		Engine.Prefabs["Pausa"] = Pausa;
		Engine.Prefabs["Error"] = Error;
		Engine.Prefabs["InternalAds"] = InternalAds;
		Engine.Prefabs["Store"] = Store;
		Engine.Prefabs["PopupSalir"] = PopupSalir;
		Engine.Prefabs["BloqueCategoria"] = BloqueCategoria;
		Engine.Prefabs["BloqueRespuesta"] = BloqueRespuesta;
	}

	// ------------------------------------------------------------------ scenes

	private static void Splash()
	{
		// The MainCamera tag is what Unity's Camera.main looks up, and the scripts reach the
		// camera through Camera.main.
		Objeto("Main Camera", null, 0, 0, "MainCamera").AddComponent<Camera>();
		GameObject logo = Imagen("Solvenix", null, 0, 0, "solvenix");
		logo.AddComponent<Solvenix>();
		// Played automatically, as the clip of a scene object is; its end loads Main.
		logo.AddComponent<Animation>().Clip("splash", 2, "iniciar").Play();
	}

	private static void Principal()
	{
		// RecuperarDatos and ControladorCamara sit on this camera. Messages sent with
		// Camera.main.SendMessage, such as "inicializar", "getPreguntas" and "cambiarCamara",
		// therefore reach these components.
		GameObject camara = Objeto("Main Camera", null, 0, 0, "MainCamera");
		camara.AddComponent<Camera>();
		RecuperarDatos datos = camara.AddComponent<RecuperarDatos>();
		camara.AddComponent<ControladorCamara>();

		GameObject gameManager = Objeto("GameManager", null, 0, 0);
		gameManager.AddComponent<GameManager>();
		gameManager.AddComponent<GoogleAnalytics>();
		gameManager.AddComponent<Analytics>();

		GameObject musica = Objeto("Musica", null, 0, 0);
		musica.AddComponent<AudioSource>().clip = Sonido("musicaPresentacion");
		ReproducirMusica reproductor = musica.AddComponent<ReproducirMusica>();
		// The field gets the very clip just put on the AudioSource, not a second clip with the
		// same name.
		reproductor.musicaPresentacion = musica.GetComponent<AudioSource>().clip;
		reproductor.musicaJuego = new[] { Sonido("musicaJuego1"), Sonido("musicaJuego2") };

		// The four module names and x positions (-10, 0, 10, 20) must match the lookups in
		// ControladorCamara.Awake. cambiarCamara compares x by exact equality, so a module at 10.5
		// would never be activated.
		GameObject presentacion = Presentacion(musica);
		datos.moduloApps = Apps();
		datos.moduloCategorias = Objeto("Categorias", null, 10, 0);
		Texto("Titulo", datos.moduloCategorias.transform, 0, 3.5f, "Niveles");
		datos.moduloCategorias.AddComponent<ControladorCategorias>();
		Juego(musica);
		// Header must run after Presentacion, because it looks up that module's TextoEstado child
		// and its ControladorPresentacion.
		Header(camara, presentacion);

		// The settings button and the header are parented to the camera, so they follow every
		// cambiarCamara move. The position (7.3, -4.3) is relative to the camera.
		GameObject settings = Boton("BotonSettings", camara.transform, 7.3f, -4.3f, "settings");
		settings.AddComponent<ControladorSettings>();
	}

	private static GameObject Presentacion(GameObject musica)
	{
		GameObject presentacion = Objeto("Presentacion", null, 0, 0);
		Transform t = presentacion.transform;
		Texto("Titulo", t, 0, 2.5f, GameManager.NOMBRE_JUEGO);
		// The play button starts hidden; the "botonJugar" clip fades it in.
		Boton("BotonJugar", t, 0, 0.5f, "botonJugar", clip: "botonJugar").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
		// This button reuses the play button's fade-in clip, but unlike BotonJugar its colour is
		// left at full alpha.
		Boton("BotonMasJuegos", t, 0, -1, "masJuegos", clip: "botonJugar");
		// Header later fetches this GUIText object by name as login.textoEstado.
		Objeto("TextoEstado", t, 0, -4.2f).AddComponent<GUIText>();

		ControladorPresentacion controlador = presentacion.AddComponent<ControladorPresentacion>();
		controlador.sonidoGenerico = Sonido("generico");
		controlador.musica = musica;
		presentacion.AddComponent<Animation>().Clip("intro", 1.5f, "pedirLogueo");

		ControladorBotonera botonera = presentacion.AddComponent<ControladorBotonera>();
		botonera.sonidoBoton = Sonido("boton");
		botonera.botonMusicaOn = Sprite("musicaOn");
		botonera.botonMusicaOff = Sprite("musicaOff");
		botonera.botonSonidosOn = Sprite("sonidosOn");
		botonera.botonSonidosOff = Sprite("sonidosOff");
		botonera.botonVibracionOn = Sprite("vibracionOn");
		botonera.botonVibracionOff = Sprite("vibracionOff");
		// The three toggles are made with Imagen, not Boton. They start with no sprite, carry no
		// "boton" press clip, and get their collider only from the loop below.
		botonera.bm = Imagen("botonMusicaOn", t, -2, -2.8f, null);
		botonera.bs = Imagen("botonSonidosOn", t, 0, -2.8f, null);
		botonera.bv = Imagen("botonVibracionOn", t, 2, -2.8f, null);
		foreach (GameObject b in new[] { botonera.bm, botonera.bs, botonera.bv }) b.AddComponent<BoxCollider2D>();
		presentacion.AddComponent<StartAppBackPlugin>();
		return presentacion;
	}

	private static void Header(GameObject camara, GameObject presentacion)
	{
		GameObject contenedor = Objeto("ContenedorHeaderPrincipal", camara.transform, 0, 4.3f);
		HeaderPrincipal header = contenedor.AddComponent<HeaderPrincipal>();
		header.fondo = Imagen("fondo", contenedor.transform, 0, 0, null);
		header.botonNavegacion = BotonHeader("BotonNavegacion", contenedor, "Navegacion");
		// The tag goes to the inner "boton" child that BotonHeader builds. The slot object
		// returned here stays Untagged.
		header.botonLogin = BotonHeader("BotonLogin", contenedor, "Untagged");
		header.botonShare = BotonHeader("BotonShare", contenedor, "Share");
		header.imgNavegacion = new[] { Sprite("salir"), Sprite("volver") };

		// This child already has the "boton" press clip from Boton, so "botonJugar" becomes its
		// second clip.
		GameObject boton = header.botonLogin.transform.FindChild("boton").gameObject;
		boton.GetComponent<Animation>().Clip("botonJugar", 0.5f);
		ControladorLogin login = boton.AddComponent<ControladorLogin>();
		login.spriteLogin = Sprite("login");
		login.spriteLogout = Sprite("logout");
		login.moduloPresentacion = presentacion;
		login.textoEstado = presentacion.transform.FindChild("TextoEstado").gameObject;
		// The presentation controller and the header hold the same login slot object.
		presentacion.GetComponent<ControladorPresentacion>().botonLogin = header.botonLogin;
	}

	private static GameObject BotonHeader(string nombre, GameObject contenedor, string tag)
	{
		GameObject boton = Objeto(nombre, contenedor.transform, 0, 0);
		Imagen("fondoNegro", boton.transform, 0, 0, null);
		// The sprite name is the slot name minus its first five characters, lowercased. For
		// example, "BotonNavegacion" gives "navegacion", "BotonLogin" gives "login" and
		// "BotonShare" gives "share". A name shorter than five characters would throw.
		Boton("boton", boton.transform, 0, 0, nombre.Substring(5).ToLowerInvariant(), tag);
		return boton;
	}

	private static GameObject Apps()
	{
		GameObject apps = Objeto("Apps", null, -10, 0);
		Texto("Titulo", apps.transform, 0, 4, "Mas juegos");
		Objeto("ContenedorBloquesApps", apps.transform, 0, 0);
		ControladorApps controlador = apps.AddComponent<ControladorApps>();
		// The two reference points sit 6 units apart, at y 2.5 and -3.5 inside Apps.
		controlador.referenciaTop = Objeto("ReferenciaTop", apps.transform, 0, 2.5f);
		controlador.referenciaBottom = Objeto("ReferenciaBottom", apps.transform, 0, -3.5f);
		return apps;
	}

	private static void Juego(GameObject musica)
	{
		GameObject juego = Objeto("Juego", null, 20, 0);
		juego.AddComponent<ControladorJuego>().musica = musica;
		Transform t = juego.transform;
		// ControladorJuego.Awake finds these by name. CartelAccion starts with empty text, which
		// boton sets to "Correcto!" or "Incorrecto!".
		Texto("TextoPregunta", t, 0, 3.2f);
		Imagen("ImagenPregunta", t, 0, 1.3f, null);
		Texto("CartelAccion", t, 0, 0);
		// ControladorJuego.Update recognises the banner by its name, and abrirStore plays its
		// "moverBannerStore" clip. The scale stretches the 1x1-unit sprite to 4 by 0.8 units.
		Boton("BannerStore", t, 0, -4.4f, "bannerStore", clip: "moverBannerStore").transform.localScale = new Vector3(4, 0.8f, 1);

		GameObject ayudas = Objeto("Ayudas", t, 6.5f, 0);
		ControladorBloquesAyuda controlador = ayudas.AddComponent<ControladorBloquesAyuda>();
		controlador.sonidoError = Sonido("error");
		controlador.sonidoAyuda = Sonido("ayuda");
		// The same three strings are used as the tipo of the Store blocks.
		string[] tipos = { "Pistas", "50/50", "Comodin" };
		for (int i = 0; i < tipos.Length; i++) {
			// Traced: y is 2.5 for Pistas, 1.2 for 50/50 and -0.1 for Comodin, in a column 1.3
			// units apart.
			GameObject bloque = Boton(tipos[i], ayudas.transform, 0, 2.5f - 1.3f * i, null, "BloqueAyuda");
			bloque.AddComponent<BloqueAyuda>().tipoAyuda = tipos[i];
			// The count text sits on a Circulo child offset by (0.4, 0.4), toward the block's
			// upper right.
			Texto("CantidadVariable", Objeto("Circulo", bloque.transform, 0.4f, 0.4f).transform, 0, 0);
			Objeto("fondoAyuda", bloque.transform, 0, 0).AddComponent<Animation>().Clip("ayuda", 0.3f);
		}
		GameObject pista = Objeto("BloqueTextoPista", t, 0, 0.5f);
		pista.AddComponent<Animation>().Clip("bloquePista", 0.3f);
		Objeto("TextoPista", pista.transform, 0, 0).AddComponent<GUIText>();

		ControladorBonus bonus = juego.AddComponent<ControladorBonus>();
		// This is the same x as Juego, so the bonus appears on the game screen.
		bonus.posicionBonus = new Vector3(20, 0, 0);
		bonus.moduloJuego = juego;
	}

	// ------------------------------------------------------------------ prefabs

	private static GameObject FondoNegro()
	{
		GameObject fondo = Objeto("fondoNegro", null, 0, 0);
		fondo.AddComponent<SpriteRenderer>();
		fondo.AddComponent<Animation>().Clip("fondoNegro", 0.3f, "destruir");
		fondo.AddComponent<FondoNegro>();
		return fondo;
	}

	private static GameObject BloqueApp()
	{
		GameObject bloque = Objeto("BloqueApp", null, 0, 0);
		bloque.AddComponent<Animation>().Clip("bloqueApp", 0.4f);
		Transform contenedor = Objeto("Container", bloque.transform, 0, 0).transform;
		// This child is the tap target and carries the BloqueApp tag. Its 8x4 sprite makes an
		// 800x400 texture at 100 pixels per unit.
		GameObject fondo = Boton("fondo", contenedor, 0, 0, null, "BloqueApp");
		fondo.GetComponent<SpriteRenderer>().sprite = Sprite("fondoApp", 8, 4);
		Texto("nombreApp", contenedor, 1, 0.6f);
		Texto("comentarioApp", contenedor, 1, -0.6f);
		Imagen("imagen", contenedor, -3, 0, null);
		return bloque;
	}

	private static GameObject BloqueCategoria()
	{
		GameObject bloque = Boton("BloqueCategoria", null, 0, 0, null, "BloqueCategoria");
		// Scale is inherited, so the Nombre text child is stretched along with the block.
		bloque.transform.localScale = new Vector3(6, 1.2f, 1);
		bloque.AddComponent<BloqueCategoria>();
		Texto("Nombre", bloque.transform, 0, 0);
		return bloque;
	}

	private static GameObject BloqueRespuesta()
	{
		// The block gets "boton" as its first clip and "bloqueRespuesta" as its second. The tag is
		// what ControladorJuego.Update checks, and mostrarPregunta writes each option into the
		// Opcion child's GUIText.
		GameObject bloque = Boton("BloqueRespuesta", null, 0, 0, null, "BloqueRespuesta", "bloqueRespuesta");
		bloque.transform.localScale = new Vector3(5, 1.2f, 1);
		bloque.AddComponent<BloqueRespuesta>();
		Objeto("Opcion", bloque.transform, 0, 0).AddComponent<GUIText>();
		return bloque;
	}

	private static GameObject Bonus(string tipo)
	{
		// A tipo other than "simple" builds the mega variant.
		GameObject bonus = Objeto(tipo == "simple" ? "Bonus" : "BonusMega", null, 0, 0);
		Texto("cantidadBonus", bonus.transform, 0, 1);
		Texto("cantidadPuntaje", bonus.transform, 0, -1);
		Imagen("objetoBonus", bonus.transform, 0, 0, "bonus");
		bonus.AddComponent<Animation>().Clip("bonus", 0.5f);
		BonusHandler handler = bonus.AddComponent<BonusHandler>();
		handler.tipo = tipo;
		handler.sonidoBonusSimple = Sonido("bonusSimple");
		handler.sonidoBonusMega = Sonido("bonusMega");
		return bonus;
	}

	private static GameObject Pausa()
	{
		// The Pausa popup is the only one of these popups that gets a tag other than Untagged.
		GameObject pausa = Popup("Pausa", "pantallaPausa", "PopupSettings");
		Transform t = pausa.transform;
		// Two columns at x -2.5 and 2.5, with rows at y 2.5, 1.2 and -0.1. Menu principal sits
		// centred below them at -1.4.
		BloqueSettings("bloqueSonidos", t, -2.5f, 2.5f, "Sonidos");
		BloqueSettings("bloqueMusica", t, 2.5f, 2.5f, "Musica");
		BloqueSettings("bloqueVibracion", t, -2.5f, 1.2f, "Vibracion");
		BloqueSettings("bloqueRate", t, 2.5f, 1.2f, "Calificanos");
		BloqueSettings("bloqueLogros", t, -2.5f, -0.1f, "Logros");
		BloqueSettings("bloqueClasificacion", t, 2.5f, -0.1f, "Clasificacion");
		BloqueSettings("bloqueMenu", t, 0, -1.4f, "Menu principal");
		Boton("botonCerrarPausa", t, 6, 3.5f, "cerrar");
		Texto("Aviso", t, 0, -3);
		pausa.AddComponent<SettingsHandler>().sonido = Sonido("boton");
		return pausa;
	}

	private static void BloqueSettings(string nombre, Transform padre, float x, float y, string texto)
	{
		GameObject bloque = Boton(nombre, padre, x, y, null, "BloqueSettings");
		bloque.transform.localScale = new Vector3(4, 1, 1);
		Texto("Texto", bloque.transform, 0, 0, texto);
	}

	private static GameObject Error()
	{
		GameObject error = Objeto("Error", null, 0, 0);
		error.AddComponent<Animation>().Clip("popupError", 0.3f);
		Texto("Mensaje", error.transform, 0, 1, "Error de conexion");
		// The CerrarError tag goes on the close button, not on the popup.
		Boton("BotonCerrarError", error.transform, 0, -1, "cerrar", "CerrarError");
		error.AddComponent<ErrorHandler>().sonidoGenerico = Sonido("generico");
		return error;
	}

	private static GameObject InternalAds()
	{
		GameObject ad = Popup("InternalAds", "abrirAd", "Untagged");
		Imagen("fondoImg", ad.transform, 0, 0, null);
		Imagen("Img", ad.transform, 0, 0.5f, null);
		GameObject header = Objeto("Header", ad.transform, 0, 3);
		Texto("TextoHeader", header.transform, 0, 0);
		Imagen("Monedas", header.transform, 4, 0, "monedas");
		Boton("BotonDescargarAd", ad.transform, 0, -2.5f, "descargar");
		Boton("BotonCerrarAd", ad.transform, 6, 3.5f, "cerrar");
		ad.AddComponent<InternalAds>();
		return ad;
	}

	private static GameObject Store()
	{
		GameObject store = Popup("Store", "abrirStore", "Untagged");
		Transform t = store.transform;
		Texto("saldoDisponible", t, 0, 3);
		Texto("mensaje", t, 0, -3.3f);
		// Pistas gives 3 for 30 coins, 50/50 gives 2 for 40 and Comodin gives 1 for 50.
		BloqueStore("BloquePistas", t, -5, "Pistas", 3, 30, "Muestra una pista");
		BloqueStore("Bloque50", t, 0, "50/50", 2, 40, "Quita dos opciones");
		BloqueStore("BloqueComodin", t, 5, "Comodin", 1, 50, "Responde por ti");
		Boton("BotonCerrarStore", t, 6.5f, 3.5f, "cerrar", "CerrarStore");
		ControladorStore controlador = store.AddComponent<ControladorStore>();
		controlador.sonidoMonedas = Sonido("monedas");
		controlador.sonidoError = Sonido("error");
		return store;
	}

	private static void BloqueStore(string nombre, Transform padre, float x, string tipo, int cantidad, int precio, string descripcion)
	{
		// The blocks differ only in x (-5, 0, 5). Each block object carries the BloqueStore tag,
		// and its BotonCanjear child has its own tag.
		GameObject bloque = Objeto(nombre, padre, x, 0.5f, "BloqueStore");
		BloqueStore datos = bloque.AddComponent<BloqueStore>();
		datos.tipo = tipo;
		datos.cantidad = cantidad;
		datos.precio = precio;
		datos.descripcion = descripcion;
		Texto("textoTipoBloque", bloque.transform, 0, 1.5f);
		Texto("numeroCantidadOtorgada", Objeto("cantidadOtorgada", bloque.transform, 0, 0.7f).transform, 0, 0);
		Texto("textoPrecio", bloque.transform, 0, 0);
		Texto("descripcionBloqueStore", bloque.transform, 0, -0.7f);
		Boton("BotonCanjear", bloque.transform, 0, -1.7f, "canjear", "BotonCanjear");
	}

	private static GameObject PopupSalir()
	{
		GameObject popup = Popup("PopupSalir", "popupSalir", "Untagged");
		Texto("Pregunta", popup.transform, 0, 1, "Quieres salir de la ronda?");
		Boton("botonContinuar", popup.transform, -2.5f, -1, "continuar");
		Boton("botonSalir", popup.transform, 2.5f, -1, "salir");
		popup.AddComponent<ControladorPopupSalir>();
		return popup;
	}

	// ------------------------------------------------------------------ pieces

	/// <summary>A popup opens over the screen the camera shows.</summary>
	private static GameObject Popup(string nombre, string clip, string tag)
	{
		// POSICION_ACTUAL is whatever x cambiarCamara last set. During a round it is 20, so a
		// Store opened from the banner appears at x 20 over Juego.
		GameObject popup = Objeto(nombre, null, ControladorCamara.POSICION_ACTUAL, 0, tag);
		popup.AddComponent<Animation>().Clip(clip, 0.3f);
		return popup;
	}

	private static GameObject Objeto(string nombre, Transform padre, float x, float y, string tag = "Untagged")
	{
		GameObject objeto = new GameObject(nombre) { tag = tag };
		// The parent is set before localPosition, so x and y are relative to the parent. With a
		// null parent they are world coordinates.
		objeto.transform.parent = padre;
		objeto.transform.localPosition = new Vector3(x, y);
		return objeto;
	}

	private static GameObject Imagen(string nombre, Transform padre, float x, float y, string sprite)
	{
		GameObject imagen = Objeto(nombre, padre, x, y);
		// A null sprite name leaves the renderer empty rather than creating a sprite.
		imagen.AddComponent<SpriteRenderer>().sprite = sprite == null ? null : Sprite(sprite);
		return imagen;
	}

	/// <summary>A tappable sprite whose first clip is the press, "boton".</summary>
	private static GameObject Boton(string nombre, Transform padre, float x, float y, string sprite, string tag = "Untagged", string clip = null)
	{
		GameObject boton = Imagen(nombre, padre, x, y, sprite);
		// The tag must be set again, because Imagen built the object with the default Untagged.
		boton.tag = tag;
		// The 2D collider is what the controllers' Physics2D.Raycast hits.
		boton.AddComponent<BoxCollider2D>();
		// "boton" is always added first, so lookups such as animation["boton"] in
		// ControladorCategorias find it. An optional extra clip is added after it with length 0.5.
		Animation animacion = boton.AddComponent<Animation>().Clip("boton", 0.2f);
		if (clip != null) animacion.Clip(clip, 0.5f);
		return boton;
	}

	private static GameObject Texto(string nombre, Transform padre, float x, float y, string texto = "")
	{
		GameObject objeto = Objeto(nombre, padre, x, y);
		objeto.AddComponent<TextMesh>().text = texto;
		// Program.Ver reads this Renderer's material alpha to report faded text.
		objeto.AddComponent<Renderer>();
		return objeto;
	}

	/// <summary>
	/// Sizes are in world units at 100 pixels per unit. The default 1x1 gives a 100x100 texture,
	/// and the Vector2.zero pivot puts the origin at the sprite's lower-left corner.
	/// </summary>
	private static Sprite Sprite(string nombre, float ancho = 1, float alto = 1) =>
		UnityEngine.Sprite.Create(new Texture2D((int) (ancho * 100), (int) (alto * 100)) { name = nombre }, new Rect(0, 0, ancho * 100, alto * 100), Vector2.zero, 100);

	private static AudioClip Sonido(string nombre) => new AudioClip { name = nombre };
}
