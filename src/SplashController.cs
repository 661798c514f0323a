/*
 * Plays the splash opening animation on Start and the closing animation on request. Awake
 * publishes the latest instance statically so that other scripts can call CloseSplash.
 */
using UnityEngine;

public class SplashController : MonoBehaviour {

	public static SplashController instance;

    public AnimationClip openingAnimation;
    public AnimationClip closingAnimation;

    Animator myAnimator;

    void Awake()
    {
        instance = this;
    }

    void Start () {
        myAnimator = GetComponent<Animator>();

        OpenSplash();
	}

    public void OpenSplash()
    {
        myAnimator.Play(openingAnimation.name);
    }

    public void CloseSplash()
    {
        myAnimator.Play(closingAnimation.name);
    }
}
