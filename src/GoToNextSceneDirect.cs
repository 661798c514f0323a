/*
 * Button handler that leaves the current scene. On click it plays the click sound, optionally
 * saves the scene state, hides the listed buttons, starts the splash closing animation and may
 * show an ad. It then loads nextSceneName two seconds later. The stop flag makes the first click
 * the only one that acts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class GoToNextSceneDirect : MonoBehaviour
{

    [Header("Next Scene Script")]
    public string nextSceneName ;
    public bool showAdNext;
    bool stop;
    public static int AdsCount;




    public GameObject[] arrayOfButtonsToHide = new GameObject[] { };
    public bool isUseSaving = true;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() => { // add the button update on button click
            GoToNextScene();
        });

    }
    void GoToNextScene()
    {
        if (!stop)
        {
            stop = true;

            // play sound
            SoundManager.instance.PlayEffect(SoundManager.instance.buttonClick);

            // saving current state
            if (isUseSaving) {
                StateSaverAndLoader.instance.SaveTheState();
            }

            for(int i = 0; i < arrayOfButtonsToHide.Length;i++)
            {
                arrayOfButtonsToHide[i].SetActive(false);
            }


            SplashController.instance.CloseSplash();

            if (showAdNext) {
                ShowAds();
            }
            StartCoroutine(goToNext());
        }
    }

    IEnumerator goToNext()
    {

        // The wait lets the splash closing animation and any ad start before the scene is
        // replaced.
        yield return new WaitForSeconds(2f);
        SceneManager.LoadSceneAsync(nextSceneName, LoadSceneMode.Single);
    }

    void ShowAds()
    {

        // AdsCount is static, so the rotation carries across scenes. Counts 1 to 10 give
        // interstitial, Unity, interstitial, Unity, Vungle, Unity, interstitial, Unity,
        // interstitial, Vungle.
        AdsCount++;
        if (AdsCount % 5 == 0)
        {
            TsAdsManager.showvungleAds();
        }
        else if (AdsCount % 2 == 0)
        {
            TsAdsManager.ShowUnityAd();

        }
        else
        {
            TsAdsManager.showfb();

        }
    }
}
