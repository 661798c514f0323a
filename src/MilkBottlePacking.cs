/*
 * Packs a bottle placed on this object's area. The bottle is reparented here and lowered, then
 * gets its cap, particles and a sound while the belt runs and carries it along x. The belt then
 * stops and the bottle jumps to its drop spot. Each stage starts from the previous tween's
 * OnComplete, so the belt animates only while the bottle moves along x.
 */
using UnityEngine;
using DG.Tweening;

public class MilkBottlePacking : MonoBehaviour {
    public ParticleSystem MagicPS;
    public Animator beltAnimator;
    public AudioClip packingSound;

    void OnEnable() {
        this.GetComponent<PlacingObjectData>().OnObjectPlaced += this.ObjectPlacedTo;
    }

    void OnDisable() {
        this.GetComponent<PlacingObjectData>().OnObjectPlaced -= this.ObjectPlacedTo;
    }

    public void ObjectPlacedTo(Transform parent) {
        GameObject temp = parent.GetChild(0).gameObject;
        temp.transform.parent = this.transform;
        temp.transform.DOLocalMoveY(-0.331f, 1f).OnComplete(() => {
            beltAnimator.enabled = true;
            temp.transform.Find("Cap").gameObject.SetActive(true);
            MagicPS.Play();
            SoundManager.instance.PlayEffect(packingSound);
            temp.transform.DOLocalMoveX(1.193f, 1f).OnComplete(() => {
                beltAnimator.enabled = false;
                temp.transform.DOLocalJump(new Vector3(2.128f, -0.759f, 0f), 0.5f, 1, 0.5f);
            });
        });
    }
}
