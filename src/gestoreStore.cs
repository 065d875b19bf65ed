/*
 * Music store. inizializza loads the star balance and refreshes the buttons, and compraOsetta
 * sends each button press either to selecting an owned track or to buying a new one. Ownership is
 * stored in PlayerPrefs as sbloccata plus the index, the balance as totaleStelline and the
 * selection as musicaAttuale, which gestionePunti reads on its next Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class gestoreStore : MonoBehaviour {

	private int diamanti;
	public Text quantidiam;
	public AudioSource audios;
	public AudioSource perBuzz;
	public AudioClip buzz;
	public GameObject pallagirante;
	public GameObject pulsStore;
	[Header("I pulsanti")]
	public Text[] testiPulsanti;
	public GameObject[] spuntePulsanti;
	private gestionePunti gest;

	/// <summary>
	/// gest is taken from gestionePunti.istanza, so a live gestionePunti must exist before the
	/// first call.
	/// </summary>
	public void inizializza() {
		if (gest==null) {
			gest = gestionePunti.istanza;
		}
		pallagirante.SetActive (false);
		pulsStore.SetActive (false);
		diamanti = 0;
		audios.pitch = 1f;
		if (PlayerPrefs.HasKey ("totaleStelline")) {
			diamanti=PlayerPrefs.GetInt ("totaleStelline");
		}
		quantidiam.text = "x "+diamanti;
		// Tracks 0 and 1 count as owned from the first opening.
		if (!PlayerPrefs.HasKey ("sbloccata0")) {
			PlayerPrefs.SetInt ("sbloccata0", 1);
			PlayerPrefs.Save ();
		}
		if (!PlayerPrefs.HasKey ("sbloccata1")) {
			PlayerPrefs.SetInt ("sbloccata1", 1);
			PlayerPrefs.Save ();
		}
		aggiornaPulsanti ();
	}

	private void aggiornaPulsanti() {
		int attuale = 0;
		if (PlayerPrefs.HasKey ("musicaAttuale")) {
			attuale=PlayerPrefs.GetInt ("musicaAttuale");
		}
		// Owned buttons show Set, except the current track, which shows only its tick; buttons for
		// tracks not yet owned are left unchanged.
		for (int a = 0; a < testiPulsanti.Length; a++) {
			if (PlayerPrefs.HasKey ("sbloccata" + a)) {
				if (a != attuale) {
					testiPulsanti [a].text = "Set";
					testiPulsanti[a].gameObject.SetActive (true);
					spuntePulsanti [a].SetActive (false);
				} else {
					testiPulsanti [a].text = string.Empty;
					spuntePulsanti [a].SetActive (true);
				}
			}
		}
	}

	public void chiudiShop() {
		pallagirante.SetActive (true);
		pulsStore.SetActive (true);
		gameObject.SetActive (false);
	}

	public void playMusica(int quale) {
		AudioClip clip = gest.daiMusica (quale);
		if (audios.clip != clip) {
			audios.clip = clip;
			audios.Play ();
		}
	}

	/// <summary>
	/// Prices come from the switch, and any index not listed costs 0. With 12 stars, buying track 4
	/// leaves 3, and the new balance is saved at once along with ownership and selection.
	/// </summary>
	private void compraMusica(int quale) {
		int costo = 0;
		switch (quale) {
		case 1:
			costo = 0;
			break;
		case 2:
			costo = 10;
			break;
		case 3:
			costo = 10;
			break;
		case 4:
			costo = 15;
			break;
		case 5:
			costo = 5;
			break;
		case 6:
			costo = 10;
			break;
		case 7:
			costo = 5;
			break;
		case 8:
			costo = 15;
			break;
		case 9:
			costo = 15;
			break;
		case 10:
			costo = 20;
			break;
		}
		// With too few stars a buzz plays and the balance text animates, and nothing is saved.
		if (diamanti<costo) {
			perBuzz.pitch = 1f;
			perBuzz.volume = 0.7f;
			perBuzz.PlayOneShot (buzz);
			quantidiam.gameObject.GetComponent<Animation> ().Play ();
		} else {
			diamanti-=costo;
			PlayerPrefs.SetInt ("totaleStelline", diamanti);
			PlayerPrefs.SetInt ("sbloccata"+quale,1);
			PlayerPrefs.SetInt ("musicaAttuale", quale);
			PlayerPrefs.Save ();
			quantidiam.text = "x " + diamanti;
			audios.clip = gest.daiMusica (quale);
			audios.Play ();
			// Updates the static threshold so colorecornice follows the new track right away.
			colorecornice.soglia=gest.soglieAssociate[quale];
			testiPulsanti[quale].gameObject.SetActive (false);
			spuntePulsanti [quale].SetActive (true);
			aggiornaPulsanti ();
		}
	}

	private void settaMusica(int quale) {
		int attuale = 0;
		if (PlayerPrefs.HasKey ("musicaAttuale")) {
			attuale=PlayerPrefs.GetInt ("musicaAttuale");
		}
		if (attuale!=quale) {
			PlayerPrefs.SetInt ("musicaAttuale", quale);
			PlayerPrefs.Save ();
			audios.clip = gest.daiMusica (quale);
			audios.Play ();
			colorecornice.soglia=gest.soglieAssociate[quale];
			aggiornaPulsanti ();
		}
	}

	public void compraOsetta(int quale) {
		if (PlayerPrefs.HasKey ("sbloccata" + quale)) {
			settaMusica (quale);
		} else {
			compraMusica (quale);
		}
	}
}
