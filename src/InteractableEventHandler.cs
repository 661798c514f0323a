/*
 * Gives an Interactable touch feedback: while it is held, it turns to rotationAngle and starts an
 * optional particle system and looping sound. On release it turns back to the starting z angle and
 * stops both. It joins the events of an Interactable on the same object while enabled.
 */
using UnityEngine;
using DG.Tweening;

public class InteractableEventHandler : MonoBehaviour {

	[Header("For Rotation")]
	[Range(-360f,360f)]
	public float rotationAngle;
	private float initialAngle;

	[Header("For Particle System")]
	public ParticleSystem grainPS;

	[Header("For Sound")]
	public AudioClip soundToPlay;

	void Start () {
		initialAngle = transform.rotation.eulerAngles.z;		
	}

	void OnEnable()
	{
		GetComponent<Interactable>().OnTouchDown += StartEffect;
		GetComponent<Interactable>().OnTouchEnded += EndEffect;
	}
	void OnDisable()
	{
		GetComponent<Interactable>().OnTouchDown -= StartEffect;
		GetComponent<Interactable>().OnTouchEnded -= EndEffect;
	}
	public void StartEffect()
	{
		transform.DORotate(new Vector3(0f, 0f, rotationAngle), 0.5f);
		if (grainPS != null) {
			grainPS.Play ();
		}
		if (soundToPlay != null) {
			SoundManager.instance.PlayLoop (soundToPlay);
		}
	}
	public void EndEffect()
	{
		// Killing running tweens first keeps the half-second turn from fighting the return.
		transform.DOKill();
		transform.DORotate(new Vector3(0f,0f,initialAngle), 0.2f);
		if (grainPS != null) {
			grainPS.Stop ();
		}
		if (soundToPlay != null) {
			SoundManager.instance.StopLoop ();
		}
	}
}
