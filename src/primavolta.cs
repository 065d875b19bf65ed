/*
 * Replaces the scene's leaderboard-service notice and earphone tip with English text whenever the
 * device language isn't Italian; otherwise the texts stay as the scene has them.
 */
using UnityEngine;
using UnityEngine.UI;
public class primavolta : MonoBehaviour
{
    public Text playgms;

    public Text cuffie;

    void Start()
    {
        if (Application.systemLanguage != SystemLanguage.Italian)
        {
            playgms.text = "This game uses the Play Games Service by Google in order to save your score on a worldwide leaderboard. If you don't have the app installed on your phone, you will be able to play by pressing the \"cancel\" button when prompted.";
            cuffie.text = "Get the best gaming experience by using earphones";
        }
    }
}
