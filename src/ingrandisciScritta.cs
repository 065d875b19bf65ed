/*
 * Pops the object in from zero to full scale over 0.5 s, holds it, shrinks it back from 1 s on,
 * and deactivates it 1.5 s after Start.
 */
using UnityEngine;
using System.Collections;

public class ingrandisciScritta : MonoBehaviour {

    void Start()
    {

        StartCoroutine("aspe");
        GetComponent<RectTransform>().localScale = Vector3.zero;
        iTween.ScaleTo(gameObject, Vector3.one, 0.5f);

    }
    IEnumerator aspe()
    {

        yield return new WaitForSeconds(1f);
        iTween.ScaleTo(gameObject, Vector3.zero, 0.5f);
        yield return new WaitForSeconds(0.5f);
        gameObject.SetActive(false);

    }
	
}
