/*
 * When a player enters this trigger while not already stopped, it is parked in this gap and a
 * point is scored.
 */
using UnityEngine;

public class buco : MonoBehaviour {

	private void OnTriggerEnter2D(Collider2D chi) {
		if (chi.gameObject.GetComponent<giocatore>() != null && !giocatore.fermati) {
			giocatore.fermati = true;
			chi.gameObject.transform.parent = transform.parent;
			chi.gameObject.transform.position = transform.position;
			chi.gameObject.GetComponent<giocatore>().cambiaColore(false);
			transform.parent.GetComponent<ostacolo> ().animazione ();
			gestionePunti.istanza.aggiungiPunto ();
			// Turning the collider off keeps this gap from scoring twice.
			GetComponent<BoxCollider2D>().enabled=false;
		}
	}

}
