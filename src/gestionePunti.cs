/*
 * Runs one round. Awake restores the saved track, places the first obstacle and loads an
 * interstitial. Each scored gap calls aggiungiPunto, which plays a sound, checks the best score
 * and fills the star gauge, while piazzaBlocco spawns obstacles whose speed keeps rising. GameOver
 * shakes the camera and finishes through StopShake, and Escape finishes through esciback. Both
 * paths reach finePartita, which adds five points per star, saves the best score and the star
 * total, and shows the game-over background. Other scripts reach the manager through the static
 * istanza.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using scene = UnityEngine.SceneManagement;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GoogleMobileAds.Api;

public class gestionePunti : MonoBehaviour {

	public GameObject prefabBlocco;
	public GameObject esplosioneGiocatoro;
	public GameObject giocatoro;
	public ParticleSystem fuochiArtificio1;
	public ParticleSystem fuochiArtificio2;
	public GameObject bgGameOver;
	public AudioSource effetti;
	public AudioSource mus;
	[Header("musiche")]
	public AudioClip[] musicheBg;
	/// <summary>
	/// Indexed in parallel with musicheBg; the entry for the chosen track is copied into
	/// colorecornice.soglia.
	/// </summary>
	public float[] soglieAssociate;
	[Header("Effetti sonori")]
	public AudioClip effettoscore;
	public AudioClip muori;
	public AudioClip new_highscore;
	[Header("GUI")]
	public GameObject highscore;
	public Image stellina;
	public Text quantestelle;
	public Text testofinalestella;
	public static gestionePunti istanza;
	/// <summary>
	/// Spawn point for every obstacle: the world x of the screen centre and the world y at 68.8% of
	/// screen height.
	/// </summary>
	private float lax;
	private float lay;
	private int direzione;
	private float veloce;
	private float velocitaMax;
	private float velocitaMin;
	private int punteggio;
	private InterstitialAd inter;
	private int vecchiaHighScore;
	private bool sparataHighScore;
	/// <summary>
	/// Gauge fill recorded when a point is scored; aggiungiStellina measures its 0.2 step from this
	/// value.
	/// </summary>
	private float statoStella;
	private int quanteStelline;
	private bool fattoback;
	private bool giocofinito;

	void Awake() {
		int attuale = 0;
		if (PlayerPrefs.HasKey ("musicaAttuale")) {
			attuale=PlayerPrefs.GetInt ("musicaAttuale");
		}
		mus.clip = musicheBg [attuale];
		colorecornice.soglia=soglieAssociate[attuale];
		mus.Play ();
		quanteStelline = 0;
		velocitaMax = 0.9f;
		velocitaMin = 0.7f;
		bgGameOver.SetActive (false);
		bgGameOver.transform.position= Camera.main.ViewportToWorldPoint (new Vector3 (0.5f, 1.9f, 10f));
		punteggio = 0;
		istanza = this;
		lax = Camera.main.ViewportToWorldPoint (new Vector3 (0.5f, 0f, 0f)).x;
		lay = Camera.main.ViewportToWorldPoint (new Vector3 (0f, 0.688f, 0f)).y;
		piazzaBlocco (null);
		esplosioneGiocatoro.SetActive (false);
		fuochiArtificio1.transform.position=Camera.main.ViewportToWorldPoint (new Vector3 (-0.05f, 0.56f, 10f));
		fuochiArtificio1.Stop ();
		fuochiArtificio2.transform.position=Camera.main.ViewportToWorldPoint (new Vector3 (1.05f, 0.56f, 10f));
		fuochiArtificio2.Stop ();
		highscore.SetActive (false);
		vecchiaHighScore = 0;
		if (PlayerPrefs.HasKey ("migliorPunteggio")) {
			vecchiaHighScore = PlayerPrefs.GetInt ("migliorPunteggio");
		}
		sparataHighScore = false;
		stellina.fillAmount = 0f;
		highscore.SetActive (false);
		fattoback = false;
		giocofinito = false;
		string adUnitId = "YOUR_AD_UNIT_ID";
		inter = new InterstitialAd(adUnitId);

		AdRequest request = new AdRequest.Builder().Build();
		inter.LoadAd(request);
	}

	// Each load of the level makes its own interstitial, so it is released with the level.
	void OnDestroy() {
		inter.Destroy ();
	}

	void Update() {
		if (!giocofinito) {
			if (Input.GetKeyDown (KeyCode.Escape)) {
				if (!fattoback) {
					// Escape ends the round only when no launch is in progress and the player has
					// launched at least once; giocofinito blocks it after the round is over.
					if (!giocatore.lanciato) {
						if (giocatoro.GetComponent<giocatore> ().rilanciato) {
							fattoback = true;
							giocofinito = true;
							esciback ();
						}
					}
				}
			}
		}
	}

	private void esciback() {
		esplosioneGiocatoro.SetActive (true);
		giocatoro.GetComponent<SpriteRenderer> ().enabled = false;
		giocatoro.GetComponent<CircleCollider2D> ().enabled = false;
		giocatoro.GetComponent<TrailRenderer> ().enabled = false;
		finePartita ();
	}

	/// <summary>
	/// Builds the next obstacle. Under 5 points the direction is always -1; from 5 on,
	/// Random.Range(0,3) yields 0, 1 or 2, so the direction is 1 one time in three. Each call with
	/// a positive score raises both speed bounds by 0.1 while velocitaMax is under 2.5, so after
	/// three such calls the range is 1.0 to 1.2.
	/// </summary>
	public void piazzaBlocco(ostacolo os) {
		if (punteggio >= 5) {
			direzione = Random.Range (0, 3);
			if (direzione == 0) {
				direzione = 1;
			} else {
				direzione = -1;
			}
		} else {
			direzione = -1;
		}
		if (punteggio > 0) {
			if (velocitaMax < 2.5f) {
				velocitaMax += 0.1f;
				velocitaMin += 0.1f;
			}
		}
		veloce=Random.Range (velocitaMin,velocitaMax);
		GameObject blocco = Instantiate (prefabBlocco);
		blocco.transform.position = new Vector3 (lax, lay, 0f);
		ostacolo osta = blocco.GetComponent<ostacolo> ();
		if (os != null) {
			osta.vecchioOstacolo = os;
		}
		// From 10 points, Random.Range(1,3) returns 1 or 2, so alterna is set on about half the
		// obstacles.
		if (punteggio >= 10) {
			if (Random.Range (1, 3) == 1) {
				osta.alterna = true;
			} else {
				osta.alterna = false;
			}
		} else {
			osta.alterna = false;
		}
		osta.velocita=veloce;
		osta.direzione = direzione;
		osta.gioc=giocatoro;
		TextMesh tm = blocco.GetComponentInChildren<TextMesh>();
		// The label shows the number of the point this obstacle will give, one above the current
		// score.
		tm.text=string.Empty+(punteggio+1);
	}

	public void aggiungiPunto() {
		punteggio++;
		// Stars already earned count as five points each here, matching finePartita. The
		// celebration fires only once per round, for the first point that passes the old best.
		if (punteggio+(quanteStelline*5)>vecchiaHighScore && !sparataHighScore) {
			sparataHighScore = true;
			effetti.volume = 0.7f;
			effetti.pitch = 1f;
			highscore.SetActive (true);
			effetti.PlayOneShot (new_highscore);
			fuochiArtificio1.Play ();
			fuochiArtificio2.Play ();
		} else {
			effetti.volume = 1f;
			effetti.pitch = Random.Range (0.7f, 1.4f);
			effetti.PlayOneShot (effettoscore);
		}
		statoStella=stellina.fillAmount;
		InvokeRepeating("aggiungiStellina",0f,0.001f);
	}

	private void aggiungiStellina() {
		stellina.fillAmount += 0.001f;
		// A full gauge earns a star; aspeStella shows the new count and empties the gauge after
		// 0.2 seconds.
		if (stellina.fillAmount >= 1f) {
			CancelInvoke ("aggiungiStellina");
			quanteStelline++;
			stellina.GetComponentInParent<growstella> ().grow ();
			StartCoroutine ("aspeStella");
		}

		// Each point adds 0.2 of fill, so five points fill one star.
		if (stellina.fillAmount >= statoStella+0.2f) {
			CancelInvoke ("aggiungiStellina");
		}
	}
		
	private IEnumerator aspeStella() {
		yield return new WaitForSeconds (0.2f);
		quantestelle.text = string.Empty+quanteStelline;
		stellina.fillAmount = 0f;
	}

	public void GameOver() {
		giocofinito = true;
		effetti.pitch = 1;
		effetti.volume = 0.4f;
		effetti.PlayOneShot (muori);
		esplosioneGiocatoro.SetActive (true);
		giocatoro.GetComponent<SpriteRenderer> ().enabled = false;
		giocatoro.GetComponent<CircleCollider2D> ().enabled = false;
		giocatoro.GetComponent<TrailRenderer> ().enabled = false;
		// Jitters the camera every 0.01 seconds; StopShake ends this after 0.2 seconds and then
		// closes the round.
		InvokeRepeating ("BeginShake", 0f, 0.01f);
		Invoke ("StopShake", 0.2f);
	}

	void BeginShake()
	{
		// Set the x and y location to shake to.
		// Random.value generates a value between 0 - 1.
		float shakeX  =  Random.value * 0.05f * 2 - 0.05f;
		float shakeY  =  Random.value * 0.05f * 2 - 0.05f;
		// Make a vector3 out of the x and y values.
		Vector3 newPosition = Camera.main.transform.position;
		newPosition.x += shakeX;
		newPosition.y += shakeY;
		// Fit the the camera's position to the new shake values.
		Camera.main.transform.position = newPosition;
	}

	void  StopShake()
	{
		CancelInvoke("BeginShake");
		Camera.main.transform.localPosition = Vector3.zero;
		finePartita();
		if (inter != null && inter.IsLoaded())
		{
			inter.Show();
		}
	}

	public int getPunteggio() {
		return punteggio;
	}

	public AudioClip daiMusica(int quale) {
		return musicheBg [quale];
	}

	private void finePartita() {
		// Stars are folded into the final score; for example, 12 points and 2 stars give 22.
		punteggio += quanteStelline * 5;
		GameObject[] ostacoli=GameObject.FindGameObjectsWithTag("ostacolo");
		for (int a = 0; a < ostacoli.Length; a++) {
			ostacoli [a].GetComponent<ostacolo> ().scendiGameOver ();
		}
		// Only a score above the best read in Awake is saved and, when signed in to the social
		// platform, reported.
		if (punteggio > vecchiaHighScore) {
			PlayerPrefs.SetInt ("migliorPunteggio", punteggio);
			// salvo punteggio
			if (Social.localUser.authenticated) {
				Social.ReportScore(punteggio, "YOUR_LEADERBOARD_ID", (bool success) => {
				});
			}
		}
		// stelline
		if (PlayerPrefs.HasKey ("totaleStelline")) {
			PlayerPrefs.SetInt ("totaleStelline", quanteStelline + PlayerPrefs.GetInt ("totaleStelline"));
		} else {
			PlayerPrefs.SetInt ("totaleStelline", quanteStelline);
		}
		PlayerPrefs.Save ();
		// background di gameover
		bgGameOver.transform.position= Camera.main.ViewportToWorldPoint (new Vector3 (0.5f, 1.277f, 10f));
		bgGameOver.SetActive (true);
		bgGameOver.GetComponent<ruotabackground> ().vai (punteggio);
		// When stars were earned, the gauge is shown full and the caption states their value; for
		// example, 3 stars give " = 15 points!".
		if (quanteStelline > 0) {
			stellina.fillAmount=1f;
			testofinalestella.GetComponent<growstella> ().growTesto ();
			testofinalestella.text=" = "+(quanteStelline*5)+" points!";
		}
	}


}
