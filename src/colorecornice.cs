/*
 * Each frame, stores in the static volume field the root mean square of musica's latest 1024
 * output samples, or 0 when the listener is muted; ruotabackground compares it with the static
 * soglia.
 */
using UnityEngine;

public class colorecornice : MonoBehaviour {

    public static float volume;

    public AudioSource musica;

    private float[] samples;

    public static float soglia;

    private int qSamples =1024;
    
    void Awake()
    {

        samples = new float[qSamples];

    }
    void Update()
    {

        if (AudioListener.volume > 0)
        {
            musica.GetOutputData(samples, 0);
            float sum = 0;

            for (int i = 0; i < qSamples; i++)
            {

                sum += samples[i] * samples[i];

            }

            volume = Mathf.Sqrt(sum / qSamples);

        }

        else
        {

            volume = 0;

        }
    }


}
