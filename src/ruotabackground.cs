/*
 * Spins an object whose child TextMesh shows a score and pulses its scale with the music's
 * loudness; vai or vaiMenu sets the static gOver, which pauses that and slides the object down to
 * a fixed height. On landing it shows pulsStore in play, or runs a grow effect in the menu. The
 * menu instance measures its own musica; otherwise colorecornice's values are used.
 */
using UnityEngine;
using System.Collections;

public class ruotabackground : MonoBehaviour {

    private float yCentrale;

    public static bool gOver;

    private bool fatto;

    public GameObject pulsStore;

    public bool menu;

    public GameObject effettoSotto;

    private float velocita;

    public AudioSource musica;

    private float[] samples;

    private int qSamples = 1024;

    public float sogliaBeat;

    private Vector3 nuovascale;
    private Vector3 vecchiascale;

    void Awake()
    {
        
        velocita = 10;
        fatto = false;
        gOver = false;
        // Stop height: the world y at 60% up the viewport; the object slides down until it reaches
        // or passes it.
        yCentrale= Camera.main.ViewportToWorldPoint(new Vector3(0, 0.6f, 0)).y;

        if (menu)
        {
            transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 1.5f, 10));
            effettoSotto.SetActive(false);
            vaiMenu();

        }

        samples = new float[qSamples];

        nuovascale = new Vector3(0.87f, 0.87f, 0.87f);
        vecchiascale = new Vector3(0.8358518f, 0.8358513f, 0.8358513f);
    }
    void Update()
    {
        // At 10 units per second, the frame that reaches or passes yCentrale ends the slide, with
        // no snap back to that height.
        if (!fatto && gOver)
        {

            if (transform.position.y > yCentrale)
            {

                transform.Translate(Vector3.down * Time.deltaTime * velocita, Space.World);

            }
            else
            {

                fatto = true;
                if (menu)
                    StartCoroutine("aspe");
                else
                {

                    pulsStore.SetActive(true);
                    iTween.PunchScale(pulsStore, new Vector3(0.02f, 0.02f, 0), 0.8f);

                }

            }

        }
        else
        {
            // -90 degrees per second scaled by 0.05 gives a steady spin of 4.5 degrees per second
            // about z.
            transform.Rotate(new Vector3(0f, 0f, -90f) * Time.deltaTime*0.05f);
            if (AudioListener.volume>0)
            {
                if (menu)
                {
                    if (GetVolume() >= sogliaBeat)
                    {
                        // ScaleUpdate eases toward its target on each call, so the object swells
                        // toward 0.87 while the sound is loud and relaxes to about 0.836
                        // otherwise.
                        iTween.ScaleUpdate(gameObject, nuovascale, 0.5f);
                    }
                    else
                    {
                        iTween.ScaleUpdate(gameObject, vecchiascale, 0.5f);
                    }
                }
                else
                {

                    if (colorecornice.volume>=colorecornice.soglia)
                    {

                        iTween.ScaleUpdate(gameObject, nuovascale, 0.5f);

                    }
                    else
                    {

                        iTween.ScaleUpdate(gameObject, vecchiascale, 0.5f);


                    }

                }

            }
           
        }

    }

    public void vai(int score)
    {

        // Shows the score, for example 17 as "17", and restarts the slide from the current
        // position at 10 units per second.
        GetComponentInChildren<TextMesh>().text = "" + score;
        gOver = true;
        fatto = false;
        velocita = 10;

    }

    public void vaiMenu()
    {

        if (PlayerPrefs.HasKey("migliorPunteggio"))
        {

            GetComponentInChildren<TextMesh>().text = ""+PlayerPrefs.GetInt("migliorPunteggio");

        }

        fatto = false;
        gOver = true;
        velocita = 10;


    }

    IEnumerator aspe()
    {

        // Menu landing: grows toward unit scale, reveals effettoSotto after 0.2 s, then shrinks to
        // the resting scale over 0.4 s.
        iTween.ScaleTo(gameObject, Vector3.one,1f);

        yield return new WaitForSeconds(0.2f);

        effettoSotto.SetActive(true);

        iTween.ScaleTo(gameObject, vecchiascale, 0.4f);

    }
    float GetVolume()
    {

        musica.GetOutputData(samples, 0);
        float sum = 0;

        for (int i = 0; i < qSamples; i++)
        {

            sum += samples[i] * samples[i];
        }
        return Mathf.Sqrt(sum / qSamples);
    }

}
