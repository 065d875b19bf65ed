/*
 * Player ball. After Awake it climbs from below the screen to its resting height; a tap then sends
 * it down to a floor, after which it flies upward until buco sets the shared static fermati. The
 * statics lanciato and fermati are shared with other scripts, and taps are ignored while
 * ostacolo.movendo is true.
 */
using UnityEngine;

public class giocatore : MonoBehaviour {

	public static bool lanciato;
	private bool lancialo;
	public static bool fermati;
	private float minimaPosY;
	public bool rilanciato;
	private float ystandard;
	private bool inizio;
	public GameObject segnapostoDestra;
	public GameObject segnapostoSinistra;
	private SpriteRenderer s;
	public GameObject effettosciax;
	private Color coloreAcceso;
	private Color coloreSpento;
	private Vector3 originalScale;
	private AudioSource asorc;

	void Awake() {
		asorc = GetComponent<AudioSource> ();
		inizio = true;
		rilanciato = false;
		fermati = false;
		lanciato = false;
		lancialo = false;
		// Starts just below the visible screen; the intro climb in Update stops at ystandard.
		transform.position= Camera.main.ViewportToWorldPoint (new Vector3 (0.5008013f, -0.1f, 10f));
		ystandard = Camera.main.ViewportToWorldPoint (new Vector3 (0f, 0.1744049f, 0f)).y;
		minimaPosY = Camera.main.ViewportToWorldPoint (new Vector3 (0f, 0.14f, 0f)).y;
		segnapostoDestra.SetActive (false);
		segnapostoSinistra.SetActive (false);
		s = GetComponent<SpriteRenderer> ();
		coloreAcceso = Color.white;
		coloreSpento = new Color();
		ColorUtility.TryParseHtmlString("#838383FF", out coloreSpento);
		s.color=coloreSpento;
		originalScale = transform.localScale;
	}

	void  Update() {

		if (!inizio) {
			if (!ostacolo.movendo) {
				if (!lanciato) {
					if (Input.GetMouseButtonDown (0)) {
						asorc.Play ();
						lancialo = true;
						lanciato = true;
						fermati = false;
						if (effettosciax.activeSelf) {
							effettosciax.SetActive (false);
						}
					}
				}
			}
		}

		if (lancialo) {
			if (!fermati) {
				if (!rilanciato) {
					// First phase of a launch: the ball drops at 8 units per second down to
					// minimaPosY, and the return skips the upward move for this frame.
					if (transform.position.y > minimaPosY) {
						transform.Translate (Vector3.down * Time.deltaTime * 8f);
						return;
					}
				}
				// gestionePunti checks rilanciato before it lets Escape end the round.
				if (!rilanciato) {
					rilanciato = true;
				}
				transform.Translate (Vector3.up * Time.deltaTime * 15f);
				if (transform.localScale != originalScale) {
					transform.localScale = originalScale;
				}
			}
		}

		if (inizio) {
			if (transform.position.y < ystandard) {
				transform.Translate (Vector3.up * Time.deltaTime * 4.5f);
			} else {
				inizio = false;
				// The markers are detached so they no longer follow the ball.
				segnapostoDestra.transform.parent = null;
				segnapostoSinistra.transform.parent = null;
				s.color = coloreAcceso;
			}
		}
	}

	public void cambiaColore(bool acceso) {
		if (acceso) {
			s.color = coloreAcceso;
		} else {
			s.color = coloreSpento;
		}
	}

}
