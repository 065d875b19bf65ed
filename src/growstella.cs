/*
 * Callable iTween animations: a one-second scale punch, or a one-second growth to unit scale.
 */
using UnityEngine;

public class growstella : MonoBehaviour {

    public void grow()
    {

        iTween.PunchScale(gameObject, new Vector3(0.2f, 0.2f, 0.2f), 1f);

    }
    public void growTesto()
    {

        iTween.ScaleTo(gameObject, Vector3.one, 1f);

    }
}
