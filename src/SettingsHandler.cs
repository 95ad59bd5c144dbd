/*
 * Runs a settings popup driven by single touches. Awake caches the toggle blocks and the notice
 * text. Start blocks game clicks, spawns a dark backdrop and tints each block to match the stored
 * setting. Update maps the touched collider's name to a coroutine, and boton starts that coroutine
 * by name after the press animation and sound. Toggles write PlayerPrefs and the GameManager
 * statics together, then re-tint; both closing paths play the panel animation in reverse, close
 * the backdrop, restore GameManager's click and popup flags and destroy this object.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System.Collections;
using System.Collections.Generic;

public class SettingsHandler: MonoBehaviour {

    /// <summary>
    /// Clip played through ReproducirSonido for every press that boton handles.
    /// </summary>
    public AudioClip sonido;

    /// <summary>
    /// Set while boton waits on a press animation so a second touch cannot start another action; it
    /// is cleared as soon as the target coroutine has been started, not when that coroutine ends.
    /// </summary>
    private bool botonApretado = false;
    private GameObject bloqueSonidos;
    private GameObject bloqueMusica;
    private GameObject bloqueVibracion;
    /// <summary>
    /// Backdrop spawned from Resources in Start; kept so both closing paths can call its
    /// FondoNegro.cerrar.
    /// </summary>
    private GameObject fondoNegro;
    private GameObject textoAviso;

    private static Dictionary<string, int> sf;


    /// <summary>
    /// Start relies on these references, and Unity runs Awake before Start.
    /// </summary>
    void Awake() {
        bloqueSonidos = transform.FindChild ("bloqueSonidos").gameObject;
        bloqueMusica = transform.FindChild ("bloqueMusica").gameObject;
        bloqueVibracion = transform.FindChild ("bloqueVibracion").gameObject;
        textoAviso = transform.FindChild ("Aviso").gameObject;

    }

    void Start () {

        textoAviso.GetComponent<Renderer> ().sortingLayerName = "SuperGUI";

        // Game input stays off while the popup is open; cerrarSettings and menuPrincipal both turn
        // it back on.
        GameManager.clickHabilitado = false;
        fondoNegro = Instantiate(Resources.Load("fondoNegro")) as GameObject;
        cambiarSortingLayer ();
        determinarHabilitados ();
    }
   

    // Update is called once per frame
    void Update () {

        // Only a one-finger touch counts, and only in its Began phase, so holding or dragging does
        // not repeat an action.
        if (Input.touchCount == 1) {
            Touch touch = Input.GetTouch (0);
            // A zero-direction ray acts as a point test, returning the collider under the touch's
            // world position.
            RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (touch.position), Vector2.zero);
            if (hit.collider) {
                GameObject clickeado = hit.collider.gameObject;

                if (touch.phase == TouchPhase.Began) {
                    if (!botonApretado) {
                        switch (clickeado.name) {
                        case "bloqueMenu":
                            StartCoroutine (boton (clickeado, "menuPrincipal"));
                            break;
                        case "bloqueRate":
                            StartCoroutine (boton (clickeado, "rate"));
                            break;
                        case "bloqueSonidos":
                            StartCoroutine (boton (clickeado, "setearSonido"));
                            break;
                        case "bloqueMusica":
                            StartCoroutine (boton (clickeado, "setearMusica"));
                            break;
                        case "bloqueVibracion":
                            StartCoroutine (boton (clickeado, "setearVibracion"));
                            break;
                        // Closing bypasses boton, so it plays no click sound and does not set
                        // botonApretado.
                        case "botonCerrarPausa":
                            StartCoroutine (cerrarSettings (clickeado));
                            break;
                        case "bloqueLogros":
                            StartCoroutine (boton (clickeado, "mostrarLogros"));
                            break;
                        case "bloqueClasificacion":
                            StartCoroutine (boton (clickeado, "mostrarTabla"));
                            break;
                        }
                    }
                }
            }
        }
    }

    IEnumerator cerrarSettings(GameObject o) {
        // Dividing the speed by Time.timeScale and multiplying the wait by it keeps the press in
        // real time while the game is slowed: at timeScale 0.5 a speed of 1 becomes 2, and a 0.4 s
        // clip is waited for 0.2 scaled seconds, which is 0.4 real seconds.
        o.GetComponent<Animation> () ["boton"].speed /= Time.timeScale;
        o.GetComponent<Animation> ().Play ("boton");
        yield return new WaitForSeconds (o.GetComponent<Animation> () ["boton"].length * Time.timeScale);

        // Speed -1 from normalizedTime 1 plays the opening clip backwards from its last frame, so
        // the panel animates out.
        GetComponent<Animation> () ["pantallaPausa"].speed = -1;
        GetComponent<Animation> () ["pantallaPausa"].normalizedTime = 1;
        GetComponent<Animation> ().Play ("pantallaPausa");
        fondoNegro.GetComponent<FondoNegro> ().cerrar ();

        yield return new WaitForSeconds (GetComponent<Animation> () ["pantallaPausa"].length  * Time.timeScale);

        // The flags are restored only after the reverse animation finishes, so no game clicks land
        // while the panel is leaving.
        GameManager.clickHabilitado = true;
        GameManager.popup = false;
        Destroy (gameObject);
    }

    IEnumerator boton(GameObject o, string metodo) {
        if (!botonApretado) {
            botonApretado = true;
            // Plays the object's default clip, but the wait is timed by its clip named "boton".
            o.GetComponent<Animation> ().Play ();

            ReproducirSonido.sonido (sonido, transform.position);

            yield return new WaitForSeconds (o.GetComponent<Animation>() ["boton"].length);
            // The action is started by method name, so each string passed from Update must exactly
            // match an IEnumerator method in this class.
            StartCoroutine (metodo);
            botonApretado = false;
        }
    }

    IEnumerator menuPrincipal() {
        GetComponent<Animation> () ["pantallaPausa"].speed = -1;
        GetComponent<Animation> () ["pantallaPausa"].normalizedTime = 1;
        GetComponent<Animation> ().Play ("pantallaPausa");
        fondoNegro.GetComponent<FondoNegro> ().cerrar ();

        // Unlike cerrarSettings, this wait is not scaled by Time.timeScale.
        yield return new WaitForSeconds (GetComponent<Animation> () ["pantallaPausa"].length);

        GameManager.clickHabilitado = true;
        GameManager.popup = false;
        Destroy (gameObject);
        // Unity defers Destroy to the end of the frame, so this coroutine still reaches the
        // message, which asks the camera to switch to 0.
        Camera.main.SendMessage ("cambiarCamara", 0);
    }

    IEnumerator rate() {

        try {
            // A UnityException from opening the store URL is swallowed so the popup stays usable.
            Application.OpenURL (GameManager.urlAndroidStore);
        }
        catch(UnityException) {}

        // The single yield makes this a coroutine, so boton can start it by name.
        yield return null;
    }


    void cambiarSortingLayer() {
        // Searches the whole scene by tag, not just this popup's children; each match needs a
        // child named Texto with a Renderer.
        GameObject[] bloques = GameObject.FindGameObjectsWithTag ("BloqueSettings");
        if (bloques.Length > 0) {
            foreach (GameObject bloque in bloques) {
                GameObject texto = bloque.transform.FindChild ("Texto").gameObject;
                texto.GetComponent<Renderer> ().sortingLayerName = "SuperGUI";
                texto.GetComponent<Renderer> ().sortingOrder = 2;
            }
        }
    }


    /// <summary>
    /// Any value other than 0 counts as enabled.
    /// </summary>
    void determinarHabilitados() {
        if (GameManager.sonidos == 0) {
            switchHabilitacion (false, bloqueSonidos);
        } else {
            switchHabilitacion (true, bloqueSonidos);
        }

        if (GameManager.musica == 0) {
            switchHabilitacion (false, bloqueMusica);
        } else {
            switchHabilitacion (true, bloqueMusica);
        }

        if (GameManager.vibracion == 0) {
            switchHabilitacion (false, bloqueVibracion);
        } else {
            switchHabilitacion (true, bloqueVibracion);
        }
    }


    void switchHabilitacion(bool habilitar, GameObject o) {
        if (!habilitar) {
            o.GetComponent<Renderer> ().material.color = new Color(1f, 1f, 1f, 0.5f);
        } else {
            o.GetComponent<Renderer> ().material.color = new Color(1f, 1f, 1f, 1f);
        }
    }




    IEnumerator setearSonido() {
        // Only an exact 1 turns the setting off; any other value, such as 2, becomes 1.
        // PlayerPrefs and GameManager are updated together so the stored and in-memory values
        // agree.
        if (GameManager.sonidos == 1) {
            PlayerPrefs.SetInt ("sonidos", 0);
            GameManager.sonidos = 0;
        } else {
            PlayerPrefs.SetInt ("sonidos", 1);
            GameManager.sonidos = 1;
        }
        determinarHabilitados ();
        yield return null;
    }

    IEnumerator setearMusica() {
        if (GameManager.musica == 1) {
            // Also flips ReproducirMusica's static flag so that playback follows the setting.
            ReproducirMusica.reproducirMusica = false;
            PlayerPrefs.SetInt ("musica", 0);
            GameManager.musica = 0;
        } else {
            ReproducirMusica.reproducirMusica = true;
            PlayerPrefs.SetInt ("musica", 1);
            GameManager.musica = 1;
        }
        determinarHabilitados ();
        yield return null;
    }

    IEnumerator setearVibracion() {
        if (GameManager.vibracion == 1) {
            PlayerPrefs.SetInt ("vibracion", 0);
            GameManager.vibracion = 0;
        } else {
            PlayerPrefs.SetInt ("vibracion", 1);
            GameManager.vibracion = 1;
        }
        determinarHabilitados ();
        yield return null;
    }

    IEnumerator mostrarLogros() {
        // When the player is not signed in, a notice on textoAviso shows for three seconds of
        // scaled game time and is then cleared.
        if (GameManager.logueado) {
            Social.ShowAchievementsUI ();
            yield return null;
        } else {
            textoAviso.GetComponent<TextMesh> ().text = "Para poder ver tus logros debes estar \n logueado con tu cuenta de google play";
            yield return new WaitForSeconds (3);
            textoAviso.GetComponent<TextMesh> ().text = string.Empty;
        }
    }

    IEnumerator mostrarTabla() {
        // The cast needs Play Games to be the active Social platform; otherwise it throws an
        // InvalidCastException.
        if (GameManager.logueado) {
            ((PlayGamesPlatform) Social.Active).ShowLeaderboardUI ("LEADERBOARD_ID");
            yield return null;
        } else {
            textoAviso.GetComponent<TextMesh> ().text = "Para poder ver la tabla debes estar \n logueado con tu cuenta de google play";
            yield return new WaitForSeconds (3);
            textoAviso.GetComponent<TextMesh> ().text = string.Empty;
        }
    }
}
