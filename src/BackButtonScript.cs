using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

/// <summary>
/// On the back key, saves the scene and loads goToSceneName once.
/// </summary>
public class BackButtonScript : MonoBehaviour  {

	public string goToSceneName ;
	/// <summary>
	/// Blocks a second save and load while the async load is still running.
	/// </summary>
	bool stop ;

	void Update () {
		
		if (Input.GetKeyDown (KeyCode.Escape) && !stop) {


            stop = true;
            StateSaverAndLoader.instance.SaveTheState(); // for steadfast state saving

            SceneManager.LoadSceneAsync(goToSceneName, LoadSceneMode.Single); // for loading the load scene
		}
	}

}
