/*
 * Fades dirt sprites while the broom is held. Touching the broom starts an endless rotation tween
 * and sets isMove. While isMove is set, each frame lowers the alpha of every listed dirt sprite
 * whose bounds overlap the cleaning circle, and drops a sprite from the list once its alpha
 * reaches zero. Releasing kills the tween, restores the rotation and clears the flag.
 */
using UnityEngine;
using Anima2D;
using System.Collections.Generic;
using DG.Tweening;

public class BroomScript : MonoBehaviour {
    public CircleCollider2D areaToCleanFrom;
    public List<SpriteRenderer> arrayOfDirtToClean = new List<SpriteRenderer>();
    private bool isMove;
    private Vector3 location;

    void OnEnable() {
        this.GetComponent<Interactable>().OnTouchDown += this.OnTouchStart;
        this.GetComponent<Interactable>().OnTouchEnded += this.OnTouchEnded;
    }

    void OnDisable() {
        this.GetComponent<Interactable>().OnTouchDown -= this.OnTouchStart;
        this.GetComponent<Interactable>().OnTouchEnded -= this.OnTouchEnded;
    }

    void Start() {

    }

    void Update() {
        if(isMove && arrayOfDirtToClean.Count != 0) {
            for(int i = 0; i < arrayOfDirtToClean.Count; i++) {
                if(arrayOfDirtToClean[i].bounds.Intersects(areaToCleanFrom.bounds)) {
                    float tempAlpha = arrayOfDirtToClean[i].color.a;
                    // Alpha drops by 0.01 per frame of overlap, so a fully opaque sprite takes
                    // about 100 scrubbing frames and fades faster at higher frame rates. The
                    // colour is rebuilt as white with only the alpha kept.
                    tempAlpha -= 0.01f;
                    arrayOfDirtToClean[i].color = new Color(1f, 1f, 1f, tempAlpha);
                    if(tempAlpha <= 0f) {
                        arrayOfDirtToClean.RemoveAt(i);
                    }
                }
            }
        }
    }

    void OnTouchStart() {
        this.transform.DORotate(new Vector3(0f, 0f, 10f), 0.5f).SetLoops(-1);
        isMove = true;
    }

    void OnTouchEnded() {
        this.transform.DOKill(false);
        this.transform.rotation = Quaternion.identity;
        isMove = false;
    }
}
