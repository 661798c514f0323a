/*
 * Drives an incubator panel in which the on and off buttons hide each other, toggle a light object
 * and open or close every door locker. The off button then starts a coroutine that hatches eggs.
 * The day and temperature labels are the only store of their values: each button press parses the
 * label, steps the value, clamps it and writes it back. Hatching walks the chick points, replaces
 * each occupant that is not a chick with a new egg instance that animates a second later, and
 * finally calls OnButton to reopen the doors.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChickMachine : MonoBehaviour {
    public Transform[] arrayOfChickPoints;
    public GameObject eggPrefab;
    public GameObject LightObject;

    [Header("On / Off Buttons")]
    public GameObject onButton;
    public GameObject offButton;
    public LockerObject[] arrayOfDoors;

    [Header("Days Buttons")]
    public Text dayCounterDisplay;
    [Space(10)]
    public Button increaseDayButton;
    public Button deincreaseDayButton;

    [Header("Temperature Buttons")]
    public Text TempCounterDisplay;
    [Space(10)]
    public Button increaseTempButton;
    public Button deincreaseTempButton;

    [Header("Sound")]
    public AudioClip hatchingSound;

    void Start() {
        //0. All On & Off Button Logic
        onButton.GetComponent<Button>().onClick.AddListener(() => {
            OnButton();
        });

        //1. All On & Off Button Logic
        offButton.GetComponent<Button>().onClick.AddListener(() => {
            OffButton();
        });

        //2. All Day UI Settings Here
        increaseDayButton.onClick.AddListener(() => {
            DayPlusButton();
        });

        deincreaseDayButton.onClick.AddListener(() => {
            DayMinusButton();
        });

        //3. Temp UI Settings Here
        increaseTempButton.onClick.AddListener(() => {
            TempPlusButton();
        });

        deincreaseTempButton.onClick.AddListener(() => {
            TempMinusButton();
        });
    }

    /// <summary>
    /// Besides handling the button, this is the last step of startHatching, which reopens every
    /// locker after all eggs are handled.
    /// </summary>
    public void OnButton() {
        onButton.SetActive(false);
        offButton.SetActive(true);
        LightObject.SetActive(false);
        for(int i = 0; i < arrayOfDoors.Length; i++) {
            arrayOfDoors[i].OpenTheLocker();
        }
    }

    public void OffButton() {
        onButton.SetActive(true);
        offButton.SetActive(false);
        LightObject.SetActive(true);
        for(int i = 0; i < arrayOfDoors.Length; i++) {
            arrayOfDoors[i].CloseTheLocker();
        }

        //Now We Have to do the Chick Machine Start.. Check All Boxes and find They are filled with Egg and so
        StartCoroutine(startHatching());
    }

    /// <summary>
    /// Each chick point must have a slot at child index 0. A slot whose first child is not named
    /// "Chick" gets a fresh eggPrefab instance at the slot origin, and the old occupant is hidden
    /// and reset through its Interactable. Eggs hatch one after another, one second apart, each by
    /// enabling its Animator.
    /// </summary>
    IEnumerator startHatching() {
        yield return new WaitForSeconds(2f);
        Debug.Log("Starting Hatching");

        for(int i = 0; i < arrayOfChickPoints.Length; i++) {
            if(arrayOfChickPoints[i].GetChild(0).childCount != 0) {
                if(arrayOfChickPoints[i].GetChild(0).GetChild(0).name != "Chick") {
                    GameObject alreadyEgg = arrayOfChickPoints[i].GetChild(0).GetChild(0).gameObject;
                    GameObject temp = Instantiate(eggPrefab, arrayOfChickPoints[i].GetChild(0));
                    temp.transform.localPosition = Vector3.zero;
                    temp.SetActive(true);

                    //Now Remove the Already egg one..
                    alreadyEgg.SetActive(false);
                    alreadyEgg.GetComponent<Interactable>().ResetMe();

                    yield return new WaitForSeconds(1f);
                    temp.GetComponent<Animator>().enabled = true;
                    SoundManager.instance.PlayEffect(hatchingSound);
                }
            }
        }

        yield return new WaitForSeconds(2f);
        OnButton();
    }

    public void DayPlusButton() //Increase Day by 1
    {
        // The label must always parse as an integer. For example, "31" plus one clamps back to 31,
        // and "0" minus one stays at 0.
        dayCounterDisplay.text = Mathf.Clamp(int.Parse(dayCounterDisplay.text) + 1, 0, 31) + string.Empty;
    }

    public void DayMinusButton() {
        dayCounterDisplay.text = Mathf.Clamp(int.Parse(dayCounterDisplay.text) - 1, 0, 31) + string.Empty;
    }

    public void TempPlusButton() {
        // The temperature stays within 37 to 39 in steps of 0.1, and the label shows it at that
        // step, so float sums show no long decimals.
        TempCounterDisplay.text = Mathf.Clamp(float.Parse(TempCounterDisplay.text) + 0.1f, 37, 39).ToString("0.#");
    }

    public void TempMinusButton() {
        TempCounterDisplay.text = Mathf.Clamp(float.Parse(TempCounterDisplay.text) - 0.1f, 37, 39).ToString("0.#");
    }
}
