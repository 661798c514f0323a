/*
 * Cycles a clicked object through sprites or animation clips, one per click, and returns to the
 * first after the last, with an optional tap sound.
 */
using UnityEngine;

public class StateChangerObject : MonoBehaviour
{
    [HideInInspector]
    public int   touchCount = 0;
    public bool  isSpriteBased;

    private SpriteRenderer mySpriteRenderer;
    private Animator       myAnimator;

    public Sprite[]        arrayOfSpritesToChangeWith = new Sprite[0];

    public AnimationClip[] arrayOfAnimatioinClips = new AnimationClip[0];

    [Header("For Sounds")]
    public AudioClip tappingSound;

    // Start is called before the first frame update
    void Start()
    {
        mySpriteRenderer = this.GetComponent<SpriteRenderer>();
        myAnimator       = this.GetComponent<Animator>();
    }

    /// <summary>
    /// isSpriteBased picks the array, which must be non-empty. CameraController.stop is held from
    /// press until OnMouseUp.
    /// </summary>
    public void OnMouseDown()
    {
        CameraController.stop = true;
        if (tappingSound != null)
        {
            SoundManager.instance.PlayEffect(tappingSound);
        }
        if (isSpriteBased)
        {
            if(touchCount >= arrayOfSpritesToChangeWith.Length)
            {
                touchCount = 0;
            }
            mySpriteRenderer.sprite = arrayOfSpritesToChangeWith[touchCount];
            touchCount++;
        }
        else
        {
            if (touchCount >= arrayOfAnimatioinClips.Length)
            {
                touchCount = 0;
            }
            // Plays by the clip's name, so the Animator needs a state named like each clip.
            myAnimator.Play(arrayOfAnimatioinClips[touchCount].name);
            touchCount++;
        }
    }
    private void OnMouseUp()
    {
        CameraController.stop = false;
    }
}
