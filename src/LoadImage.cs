/*
 * On start, fires three independent web requests to the configured server: one for an ad image,
 * one for a link text and one for a status text. Each result is stored on GameManager.Instance,
 * and analytics is initialised as well. The requests run as parallel coroutines, so their results
 * arrive in no fixed order. Each request is skipped when the device reports no network, which
 * leaves its field unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class LoadImage : MonoBehaviour
{

    private string WebUrl;
    public string serverUrl = "http://203.0.113.10";
    public int serverId = 12;
    private Texture2D tex;
    private WWW Link;
    // Use this for initialization
    void Start()
    {
        StartCoroutine(LoadImageInternet());
        StartCoroutine(GetTextLInk());
        StartCoroutine(GetTextBool());
        Analytics.init();
    }

    IEnumerator LoadImageInternet()
    {
        // Reachability only shows a network exists; a failed request stores no texture.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            WebUrl = serverUrl + "/unity-ads/api/getAdImg?id=" + serverId;
            // A small placeholder texture whose contents LoadImageIntoTexture replaces with the
            // downloaded image.
            tex = new Texture2D(4, 4, TextureFormat.DXT1, false);
            Link = new WWW(WebUrl);
            yield return Link;
            if (string.IsNullOrEmpty(Link.error))
            {
                Link.LoadImageIntoTexture(tex);
                GameManager.Instance.texture = tex;
                Analytics.LogEvent("Image is Loaded", "Image is Loaded", 1);
            }
            // Disposed whether or not the request succeeded.
            Link.Dispose();
        }
    }


IEnumerator GetTextLInk()
{
		
	if (Application.internetReachability != NetworkReachability.NotReachable) {
		using UnityWebRequest www = UnityWebRequest.Get (serverUrl + "/unity-ads/api/getAdPs?id=" + serverId);
		yield return www.SendWebRequest ();

		if (www.isNetworkError || www.isHttpError) {
			Debug.Log (www.error);
		} else {
			GameManager.Instance.link = www.downloadHandler.text;
			Debug.Log (www.downloadHandler.text);
			// The downloaded text itself becomes the design event name.
			Analytics.LogEvent ("The Game Link is ", GameManager.Instance.link, 1);
			Debug.Log ("The Game Link is" + GameManager.Instance.link);
		}
	
	}

}

IEnumerator GetTextBool()
{
		
			if (Application.internetReachability != NetworkReachability.NotReachable) {
					using UnityWebRequest www = UnityWebRequest.Get (serverUrl + "/unity-ads/api/getAdStatus?id=" + serverId);
					yield return www.SendWebRequest ();

					if (www.isNetworkError || www.isHttpError) {
						Debug.Log (www.error);
					} else {
						

						Debug.Log (www.downloadHandler.text);
						// Stored as the raw response text; nothing here parses it into a bool.
						GameManager.Instance.boolyesno = www.downloadHandler.text;
					}
				}
			}
	

}
