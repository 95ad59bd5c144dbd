/*
 * Plays music through the object's AudioSource and keeps it in step with the static
 * reproducirMusica flag, which other code can set. When the flag is on and nothing is playing,
 * Update starts playback and saves musica = 1; when the flag is off, it stops playback and saves
 * 0. Start restores the saved choice. Two public methods swap the clip and volume between the
 * presentation track and a random game track, playing only when GameManager.musica is 1.
 */
using UnityEngine;

public class ReproducirMusica : MonoBehaviour 
{
	public static bool reproducirMusica;
	public AudioClip musicaPresentacion;
	public AudioClip[] musicaJuego = new AudioClip[1];

	void Start () 
	{
		reproducirMusica = false;
		if(PlayerPrefs.GetInt("musica") == 1)
		{
			GetComponent<AudioSource>().Play();
			reproducirMusica = true;
		}		
	}
	
	void Update () 
	{
		if(reproducirMusica) 
		{
			// A clip that ends while the flag is on is started again, so the music loops.
			if(!GetComponent<AudioSource>().isPlaying) 
			{
				reproducir();
			}
		} 
		else
		{
			if(GetComponent<AudioSource>().isPlaying)
				apagar();
		}
	}

	private void reproducir()
	{
		PlayerPrefs.SetInt("musica", 1);
		GetComponent<AudioSource>().Play();
		reproducirMusica = true;
	}

	private void apagar()
	{
		PlayerPrefs.SetInt("musica", 0);
		GetComponent<AudioSource>().Stop();
		reproducirMusica = false;
	}

	public void reproducirMusicaJugar()
	{
		GetComponent<AudioSource>().Stop();
		GetComponent<AudioSource>().volume = 0.7f;
		// Integer Random.Range excludes its maximum, so the index runs from 0 to Length - 1.
		GetComponent<AudioSource>().clip = musicaJuego[Random.Range(0, musicaJuego.Length)];
		if(GameManager.musica == 1)
			GetComponent<AudioSource>().Play();
	}

	public void reproducirMusicaPresentacion()
	{
		// If the presentation clip is already set, it keeps playing instead of restarting.
		if(GetComponent<AudioSource>().clip != musicaPresentacion)
		{
			GetComponent<AudioSource>().Stop();
			GetComponent<AudioSource>().volume = 0.3f;
			GetComponent<AudioSource>().clip = musicaPresentacion;
			if(GameManager.musica == 1)
				GetComponent<AudioSource>().Play();			
		}
	}
}
