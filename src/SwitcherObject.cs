/*
 * Tap toggle for a scene object, with two modes: it switches a set of GameObjects on and off, or
 * it starts and stops a sound together with particle systems. touchCount holds the next action,
 * true meaning switch on; StateSaverAndLoader saves it and replays a tap to restore it. A press
 * sets CameraController.stop and release clears it, so the camera holds still while the object is
 * touched.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(BoxCollider2D))]
public class SwitcherObject : MonoBehaviour {

    public bool isParticleSystemBased = false;

    [Header("For Sounds")]
    public AudioClip tappingSound;
    AudioSource audioSourceObject;

    [Header("Object Based")]
    public GameObject[] arrayOfToTurnOn = new GameObject[] { };


    [Header("Particle System Based")]
    public ParticleSystem[] arrayOfParticleSystems = new ParticleSystem[] { };
    public bool isParticleLoopBased = true;


    [HideInInspector]
    public bool touchCount = true;

    void Start () {

        audioSourceObject = GetComponent<AudioSource>();// just for sound
        GetComponent<BoxCollider2D>().isTrigger = true;

        // When there is no AudioSource, one is added, looping at volume 0.3. PlayOneShot in object
        // mode is unaffected by the loop setting.
        if (audioSourceObject == null)// just for sound
        {
            gameObject.AddComponent(typeof(AudioSource));
            audioSourceObject = GetComponent<AudioSource>();
            audioSourceObject.playOnAwake = false;
            audioSourceObject.loop = true;

            audioSourceObject.volume = 0.3f;
        }
	}

    public void OnMouseDown()
    {

        CameraController.stop = true;
        // playing sounds.....


        if (!isParticleSystemBased) {
            audioSourceObject.PlayOneShot(tappingSound);

            for (int i = 0; i < arrayOfToTurnOn.Length; i++) {
                // Targets take the current touchCount, so the first tap turns them on and the next
                // turns them off.
                arrayOfToTurnOn [i].SetActive (touchCount);
            }

            touchCount = !touchCount;
        } 
        else 
        {
            if (touchCount) {
                audioSourceObject.clip = tappingSound;
                audioSourceObject.Play ();

                // play particle system
                for (int i = 0; i < arrayOfParticleSystems.Length; i++) {
                    arrayOfParticleSystems [i].Play ();
                }

                // In one-shot particle mode the sound stops after the first particle system's
                // duration and touchCount stays true, so every tap plays again. This needs at
                // least one entry in arrayOfParticleSystems.
                if(!isParticleLoopBased)
                {
                    StartCoroutine (TurnOffSoundAfterTime (arrayOfParticleSystems [0].main.duration));
                    touchCount = true;
                    return;
                }

            } else {
                audioSourceObject.Stop ();
                audioSourceObject.clip = null;

                // stop particle system
                for (int i = 0; i < arrayOfParticleSystems.Length; i++) {
                    arrayOfParticleSystems [i].Stop ();
                }
            }

            touchCount = !touchCount;
        }

    }

    private void OnMouseUp()
    {
        CameraController.stop = false;
    }

    IEnumerator TurnOffSoundAfterTime(float timer)
    {
        yield return new WaitForSeconds (timer);

        audioSourceObject.Stop ();
        audioSourceObject.clip = null;
    }
}
