// Stand-in for the iTween library (not the library): own code written from the calls in src/. A
// tween is a component on the object that changes its localScale over the given time; a new one
// takes the place of the one running.
using UnityEngine;

public class iTween : MonoBehaviour {

	private Vector3 da;
	private Vector3 a;
	private Vector3 spinta;
	private float durata;
	private float passato;

	/// <summary>Grows by amount and springs back to the scale it had, over time seconds.</summary>
	public static void PunchScale(GameObject target, Vector3 amount, float time) {
		Avvia(target, target.transform.localScale, amount, time);
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time) {
		Avvia(target, scale, Vector3.zero, time);
	}

	/// <summary>Called every frame: each call moves the scale a frame's share of time toward scale.</summary>
	public static void ScaleUpdate(GameObject target, Vector3 scale, float time) {
		target.transform.localScale = Vector3.Lerp(target.transform.localScale, scale, Time.deltaTime / time);
	}

	private static void Avvia(GameObject target, Vector3 a, Vector3 spinta, float time) {
		iTween tw = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
		tw.da = target.transform.localScale;
		tw.a = a;
		tw.spinta = spinta;
		tw.durata = time;
		tw.passato = 0f;
		tw.enabled = true;
	}

	void Update() {
		passato = Mathf.Min(passato + Time.deltaTime, durata);
		float k = passato / durata;
		transform.localScale = Vector3.Lerp(da, a, k) + spinta * (Mathf.Sin(k * Mathf.PI * 4f) * (1f - k));
		if (k >= 1f) {
			enabled = false;
		}
	}
}
