/*
 * Keeps mostraResto hidden until this object's Animation stops playing, then shows it once; fatto
 * stops any further checks.
 */
using UnityEngine;

public class chiamaLaPalla : MonoBehaviour {

    private bool fatto;

    public GameObject mostraResto;

    void Start()
    {

        fatto = false;
        mostraResto.SetActive(false);

    }
    void OnGUI()
    {

        if (!fatto)
        {
            if (!GetComponent<Animation>().isPlaying)
            {

                mostraResto.SetActive(true);
                fatto = true;

            }

        }

    }


}
