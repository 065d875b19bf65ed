/*
 * Logo text that either slides up from below and then loads the scene named in the static scena,
 * or sits still and, when scena is livello, preloads that scene asynchronously, slides down and
 * activates it. On the very first run a canvas is shown and the load waits four seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class scrittaLogo : MonoBehaviour {

	private bool fatto;
	private float laY;
	public bool muoviti;
	private Vector3 targetpos;
	private bool scendigiu;
	private AsyncOperation asy;
	public GameObject canvs;
	int aspettadipiu;
	public static string scena=string.Empty;

	void Awake() {
		if (canvs!=null) {
			// fattoprimavolta records that the first-run canvas has been shown once.
			if (!PlayerPrefs.HasKey ("fattoprimavolta")) {
				PlayerPrefs.SetInt("fattoprimavolta",0);
				PlayerPrefs.Save ();
				canvs.SetActive (true);
				aspettadipiu = 1;
			} else {
				canvs.SetActive(false);
				aspettadipiu = 0;
			}
		}
		fatto = true;

		// An empty scena means the game has just started.
		if (scena == string.Empty || scena=="menu") {
			muoviti = true;
		} else {
			muoviti = false;
		}

		// In the menu scene the logo never slides.
		if (SceneManager.GetActiveScene().name == "menu") {
			muoviti = false;
		}

		if (muoviti) {
			transform.position= Camera.main.ViewportToWorldPoint (new Vector3 (0.18f, -0.1f, 10f));
			laY = Camera.main.ViewportToWorldPoint (new Vector3 (0.0f, 0.2f, 0f)).y;
			targetpos = Camera.main.ViewportToWorldPoint (new Vector3 (0.18f, 0.2f, 10f));
			if (scena == string.Empty) {
				scena = "menu";
			}

			fatto = false;
		} else {

			transform.position= Camera.main.ViewportToWorldPoint (new Vector3 (0.18f, 0.2f, 10f));

			if (scena == "livello") {
				StartCoroutine ("carica");
			}
		}
	}


	private IEnumerator aspeecarica() {
		yield return new WaitForSeconds (4f);
		SceneManager.LoadScene (scena);
	}

	private IEnumerator carica() {
		yield return new WaitForSeconds (0.2f);
		asy=SceneManager.LoadSceneAsync (scena);
		asy.allowSceneActivation = false;
		// Unity holds progress at 0.9 while allowSceneActivation is false, so this loop waits for
		// the loading stage to finish.
		while (asy.progress < 0.9f) {
			yield return null;
		}
		scendigiu = true;
		yield return new WaitForSeconds (0.5f);
		asy.allowSceneActivation = true;
	}

	void Update ()
	{		
		if (!fatto) {
			if (transform.position.y < laY) {
				transform.position = Vector3.MoveTowards (transform.position, targetpos, 5f * Time.deltaTime);
			} else {
				fatto = true;
				if (scena == string.Empty) {
					scena = "menu";
				}

				// An aspettadipiu of 1 means the first-run canvas is showing, so the load goes
				// through the four-second wait in aspeecarica.
				if (aspettadipiu != 1) {
					SceneManager.LoadScene (scena);
				} else {
					StartCoroutine ("aspeecarica");
				}
			}
		}

		if (scendigiu) {
			transform.Translate (Vector3.down * Time.deltaTime * 6f);
		}
	}
}
