/*
 * Shows an exit confirmation on the back key. Update opens the popup and its dark backdrop and
 * hides the listed buttons. YesButton quits the application, and NoButton closes the popup and
 * shows those buttons again. Start hides both popup objects, so the scene opens with the popup
 * closed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ExitPopUp : MonoBehaviour {

    public GameObject ExitPopBg;
    public GameObject blackTexture;
    public GameObject pp_Page;


    public AudioSource buttonAudioSource;
    public AudioClip buttonClickSound;

    [Space(10)]
    public GameObject[] arrayOfButtonsToHide = new GameObject[] { };
    // Use this for initialization
    void Start () {
        ExitPopBg.SetActive(false);
        blackTexture.SetActive(false);

    }

    // Update is called once per frame
    void Update()
    {

        // GetKey stays true while the key is held, but once the popup is active this check fails,
        // so the popup opens once. An active pp_Page blocks it entirely.
        if (Input.GetKey(KeyCode.Escape) && !ExitPopBg.activeSelf && !pp_Page.activeSelf) { // If Back button press when exit panel is not active...
            
            Debug.Log("Exit Button Pressed");
            ExitPopBg.SetActive(true);
            blackTexture.SetActive(true);

            for (int i = 0; i < arrayOfButtonsToHide.Length; i++) {
                arrayOfButtonsToHide[i].SetActive(false);
            }
        }
    }

    public void YesButton()
    {
        

        buttonAudioSource.PlayOneShot(buttonClickSound);


        Application.Quit();
    }

    public void NoButton()
    {
        
        buttonAudioSource.PlayOneShot(buttonClickSound);


        ExitPopBg.SetActive(false);
        blackTexture.SetActive(false);

        for(int i = 0; i < arrayOfButtonsToHide.Length;i++)
        {
            arrayOfButtonsToHide [i].SetActive (true);
        }
    }
}
