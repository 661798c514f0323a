/*
 * Toggles a door between closed and open sprites on taps reported through MainScript.OnMouseDown,
 * showing the next button only while the door is open. Start locks the door, which also plays the
 * closing sound. The next button saves state, closes the splash, shows an ad and loads the named
 * scene asynchronously two seconds later.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class DoorScripts : MonoBehaviour {

    public GameObject openDoor;
    public GameObject closeDoor;

    [Header("For loading Next Scene")]
    public Button nextButton;
    public string nextSceneName;

    [Header("For Sounds")]
    public AudioClip openingSound;
    public AudioClip closingSound;
    private bool stop;
    void OnEnable()
    {
        MainScript.OnMouseDown += OnTouchBegin;
    }

    void OnDisable()
    {
        MainScript.OnMouseDown -= OnTouchBegin;
    }

    void Start()
    {
        nextButton.onClick.AddListener(() => {
            GoToNextScene();
        });
        lockTheDoor();

    }

    /// <summary>
    /// The screen point is converted to world space and its z is zeroed so it can be tested against
    /// 2D sprite bounds. Only the sprite currently shown is tested.
    /// </summary>
    void OnTouchBegin(Vector3 mousePosition) {
        Vector3 tempMousePos = Camera.main.ScreenToWorldPoint(mousePosition);
        tempMousePos.z = 0f;

        if (closeDoor.activeSelf) {
            if (closeDoor.GetComponent<SpriteRenderer>().bounds.Contains(tempMousePos)) {
                openTheDoor();
            }
        } else {
            if (openDoor.GetComponent<SpriteRenderer>().bounds.Contains(tempMousePos)) {
                lockTheDoor();
            }
        }
    }

    void lockTheDoor() {
        SoundManager.instance.PlayEffect(closingSound);
        closeDoor.SetActive(true);
        openDoor.SetActive(false);
        nextButton.gameObject.SetActive(false);
    }

    void openTheDoor() {
        SoundManager.instance.PlayEffect(openingSound);
        closeDoor.SetActive(false);
        openDoor.SetActive(true);
        nextButton.gameObject.SetActive(true);
    }

    void GoToNextScene() {
        // The stop flag means only the first click acts; clicks during the two-second wait are
        // ignored, so the scene load starts once.
        if (!stop)
        {
            stop = true;
            SoundManager.instance.PlayEffect(SoundManager.instance.buttonClick);
            StateSaverAndLoader.instance.SaveTheState();
            SplashController.instance.CloseSplash();
            ShowAds();
            StartCoroutine(goToNext());
        }
    }
    IEnumerator goToNext()
    {
        yield return new WaitForSeconds(2);
        SceneManager.LoadSceneAsync(nextSceneName);

    }
    void ShowAds()
    {
        ShowImage currentAdInstance = FindObjectOfType<ShowImage>();
        currentAdInstance.showimage();

    }
}
