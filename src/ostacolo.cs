using System.Collections;
using UnityEngine;

/// <summary>
/// The block with a hole. It moves across the screen between the ball's two markers, so the hole
/// stays where a throw can reach it; the ball in the hole brings it down and calls the next block.
/// </summary>
public class ostacolo : MonoBehaviour {

	public static bool movendo;
	public float velocita;
	public int direzione;
	public bool alterna;
	public GameObject gioc;
	public ostacolo vecchioOstacolo;
	private Transform destra;
	private Transform sinistra;
	private bool colpito;
	private bool arrivato;
	private bool riaccesa;
	private bool scende;
	private bool finito;

	void Awake() {
		// A new round starts with no block moving, even if the last one ended during a move.
		movendo = false;
	}

	void Start() {
		// velocita, direzione, alterna and gioc are set by piazzaBlocco after Awake.
		giocatore g = gioc.GetComponent<giocatore> ();
		destra = g.segnapostoDestra.transform;
		sinistra = g.segnapostoSinistra.transform;
		if (alterna) {
			Invoke ("cambiaDirezione", Random.Range (1f, 3f));
		}
	}

	private void cambiaDirezione() {
		if (!colpito) {
			direzione = -direzione;
			Invoke ("cambiaDirezione", Random.Range (1f, 3f));
		}
	}

	void Update() {
		if (scende) {
			transform.Translate (Vector3.down * Time.deltaTime * 6f);
			return;
		}
		if (!colpito) {
			transform.Translate (Vector3.right * direzione * velocita * Time.deltaTime);
			// Turns back at the markers left at the ball's sides.
			if ((direzione > 0 && transform.position.x >= destra.position.x) || (direzione < 0 && transform.position.x <= sinistra.position.x)) {
				direzione = -direzione;
			}
			// A throw that rises past the block without entering the hole ends the round, once.
			if (giocatore.lanciato && !giocatore.fermati && !finito && gioc.transform.position.y > transform.position.y + 1f) {
				finito = true;
				gestionePunti.istanza.GameOver ();
			}
		} else if (arrivato && giocatore.lanciato && !riaccesa) {
			// The throw takes the ball out of this hole, so it is lit again.
			riaccesa = true;
			gioc.GetComponent<giocatore> ().cambiaColore (true);
		}
	}

	/// <summary>
	/// Called by the hole when the ball lands in it.
	/// </summary>
	public void animazione() {
		colpito = true;
		movendo = true;
		StartCoroutine ("scendi");
	}

	private IEnumerator scendi() {
		if (vecchioOstacolo != null) {
			vecchioOstacolo.scendiGameOver ();
			Destroy (vecchioOstacolo.gameObject, 2f);
		}
		// The ball rides in the hole down to where it rests, between its markers.
		Vector3 arrivo = (destra.position + sinistra.position) / 2f + transform.position - gioc.transform.position;
		while (transform.position != arrivo) {
			transform.position = Vector3.MoveTowards (transform.position, arrivo, 6f * Time.deltaTime);
			yield return null;
		}
		arrivato = true;
		movendo = false;
		// Placed after aggiungiPunto has counted the point, so the next block shows the next number.
		gestionePunti.istanza.piazzaBlocco (this);
		giocatore.lanciato = false;
	}

	public void scendiGameOver() {
		scende = true;
	}
}
