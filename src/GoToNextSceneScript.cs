/*
 * Button handler that plays a hit effect and fades the screen out. It then hands the scene number
 * and the ad choice to LoadingScene. stop blocks repeat clicks.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GoToNextSceneScript : MonoBehaviour {

	[Header("Next Scene Script")]
	public int sceneNumber ;
	public bool showAdNext;
	public ParticleSystem hit;
	bool stop;

	// Use this for initialization
	void Start () {	
		GetComponent<Button> ().onClick.AddListener(() => {  // add the button update on button click
			GoToNextScene();
		});
	}

	void GoToNextScene()
	{
		
		if (stop) return;
		stop = true;
		hit.Play ();

		StartCoroutine (NextScene ());


			
	}

    IEnumerator NextScene()
    {
        ScreenFader.instance.sceneLoaded(1);
        // This is a realtime wait, so the fade delay still passes when timeScale is zero.
        yield return new WaitForSecondsRealtime(ScreenFader.instance.FadingSpeed);
        LoadingScene.showVideoAd = showAdNext;
        LoadingScene.LoadScene(sceneNumber) ;
    }

 

}
