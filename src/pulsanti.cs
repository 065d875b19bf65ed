/*
 * Handles clicks on the game's sprite buttons, where flags ticked on each instance choose the
 * action: scene changes, quitting, leaderboard, music toggle, store panel or screenshot sharing.
 * The music setting persists in the PlayerPrefs key "musica" (1 on, 0 off) and sets the global
 * AudioListener volume at Awake and on each toggle. Sharing runs as a coroutine guarded by
 * isProcessing.
 */
using UnityEngine;
using System.Collections;
using GooglePlayGames;
using System;
using UnityEngine.SocialPlatforms;
using System.IO;

public class pulsanti : MonoBehaviour
{

    /// <summary>
    /// Set per instance in the inspector; OnMouseDown tests each flag independently, so an object
    /// with several flags performs all their actions in order.
    /// </summary>
    public bool esci;

    public bool replay;

    public bool share;

    public bool classifica;

    public bool indietro;

    public bool musica;

    public bool play;

    public bool musicStore;

    public Sprite accesa;

    public Sprite spenta;

    /// <summary>
    /// True while ShareScreenshot runs, so repeated clicks don't start a second capture.
    /// </summary>
    private bool isProcessing;


    private string shareText;

    private string gameLink = "Can you do better?\nhttps://play.google.com/store/apps/details?id=com.AlleVio.LuminaxBeatsLights";

    private string subject = "Luminax";

    public GameObject bgStore;

    void Awake()
    {

        // With no saved setting, music defaults to on: the key is written as 1 and the listener
        // volume and sprite are left as the scene has them.
        if (musica)
        {

            if (PlayerPrefs.HasKey("musica"))
            {

                if (PlayerPrefs.GetInt("musica") == 1)
                {

                    GetComponent<SpriteRenderer>().sprite = accesa;
                    AudioListener.volume = 1;

                }
                else
                {
                    GetComponent<SpriteRenderer>().sprite = spenta;
                    AudioListener.volume = 0;
                }
            }
            else
            {

                PlayerPrefs.SetInt("musica", 1);
                PlayerPrefs.Save();

            }

        }
        if (musicStore)
        {
            // Places the store button at a fixed viewport point 10 units in front of the camera,
            // then hides it until another script activates it.
            transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.7402961f, 0.212f, 10));
            gameObject.SetActive(false);

        }

    }

    void OnMouseDown()
    {
        if (indietro)
        {

            // Stores the destination in scrittaLogo.scena and loads the "intermezzo" scene rather
            // than the menu directly.
            scrittaLogo.scena = "menu";

            UnityEngine.SceneManagement.SceneManager.LoadScene("intermezzo");

        }
        if (esci)
        {

            Application.Quit();

        }
        if (replay)
        {

            UnityEngine.SceneManagement.SceneManager.LoadScene("livello");

        }
        if (play)
        {

            scrittaLogo.scena = "livello";
            UnityEngine.SceneManagement.SceneManager.LoadScene("intermezzo");

        }
        if (share)
        {

            // The score is read at click time; the trailing newline puts gameLink, appended in
            // ShareScreenshot, on its own line.
            shareText = "Just realized a score of " + gestionePunti.istanza.getPunteggio() + " on Luminax";
            shareText += "\n";

            if (!isProcessing)
                StartCoroutine(ShareScreenshot());

        }
        if (classifica)
        {

            ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI("LEADERBOARD_ID");

        }
        if (musica)
        {

            // The toggle reads the saved key rather than the sprite; since Awake writes 1 when the
            // key is missing, a first click turns music off.
            if (PlayerPrefs.GetInt("musica") == 1)
            {

                PlayerPrefs.SetInt("musica", 0);
                PlayerPrefs.Save();
                AudioListener.volume = 0;
                GetComponent<SpriteRenderer>().sprite = spenta;

            }
            else
            {

                PlayerPrefs.SetInt("musica", 1);
                PlayerPrefs.Save();
                AudioListener.volume = 1;
                GetComponent<SpriteRenderer>().sprite = accesa;

            }
        }
        if (musicStore)
        {

            bgStore.SetActive(true);
            bgStore.GetComponent<gestoreStore>().inizializza();

        }

    }



    /// <summary>
    /// Saves a full-screen PNG to persistentDataPath, named by local date and time to the second,
    /// then, outside the editor, sends it with text and subject through an Android ACTION_SEND
    /// intent.
    /// </summary>
    IEnumerator ShareScreenshot()
    {

        isProcessing = true;

        // ReadPixels needs the finished frame, so the capture waits for the end of the frame;
        // earlier, the buffer may be incomplete.
        yield return new WaitForEndOfFrame();

        try
        {
            // RGB24 drops alpha; the texture covers the whole screen and is destroyed right after
            // encoding to free its memory.
            var screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
            screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            screenTexture.Apply();

            byte[] dataToSave = screenTexture.EncodeToPNG();
            Destroy(screenTexture);

            string destination = Path.Combine(Application.persistentDataPath, System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
            System.IO.File.WriteAllBytes(destination, dataToSave);

            if (!Application.isEditor)
            {

                AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");

                AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

                intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

                AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

                AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

                // Other apps can't open a file:// path into this app's storage, so the picture
                // goes out as a content:// URI from the FileProvider that Plugins/Android
                // declares, readable by the app that receives it (1 is
                // Intent.FLAG_GRANT_READ_URI_PERMISSION).
                AndroidJavaClass fileProvider = new AndroidJavaClass("androidx.core.content.FileProvider");

                AndroidJavaObject uriObject = fileProvider.CallStatic<AndroidJavaObject>("getUriForFile", currentActivity, Application.identifier + ".fileprovider", new AndroidJavaObject("java.io.File", destination));

                intentObject.Call<AndroidJavaObject>("addFlags", 1);

                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);

                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareText + gameLink);

                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);

                intentObject.Call<AndroidJavaObject>("setType", "image/png");

                // Launched from Unity's current activity; the text extra is shareText followed by
                // gameLink.
                currentActivity.Call("startActivity", intentObject);

            }
        }
        finally
        {
            // Cleared even in the editor, where no intent is sent, and when a call to the phone
            // throws, so sharing can be tried again.
            isProcessing = false;
        }
    }



}
