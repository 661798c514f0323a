using UnityEngine;
using DG.Tweening;

/// <summary>
/// Raises the machine's milk level each time a cow is placed, and fills bottles that are put on the
/// belt.
/// </summary>
public class MilkFactoryLogic : MonoBehaviour {
    [Header("For The First Step")]
    public PlacingObjectData cowPlacingArea;
    public Transform milkLayerInMachine;
    public Transform drumMilkLayer;
    public AudioClip milkSuckingSound;

    [Header("For The Bottle Belt")]
    public PlacingObjectData bottleBelt;
    public ParticleSystem MilkPS;
    public AudioClip converyBeltSound;
    public AudioClip fillingSound;
    int movingBottles;

    void OnEnable() {
        cowPlacingArea.OnObjectPlaced += this.CowPlacedEvent;
        bottleBelt.OnObjectPlaced += this.DoConveyerBelt;
    }

    void OnDisable() {
        cowPlacingArea.OnObjectPlaced -= this.CowPlacedEvent;
        bottleBelt.OnObjectPlaced -= this.DoConveyerBelt;
    }

    public void CowPlacedEvent(Transform parent) {
        // Each cow adds 0.25 to the level, capped at 1, so four cows fill the machine from empty. A
        // rise still running is completed first, so no quarter is lost.
        milkLayerInMachine.DOComplete();
        float newScale = Mathf.Clamp(milkLayerInMachine.transform.localScale.y + 0.25f, 0f, 1f);
        milkLayerInMachine.transform.DOScaleY(newScale, 1f);
        // The drum surface follows the level. At 0.5 it sits at 0.087 + 0.5 × (0.382 − 0.087) ≈
        // 0.2345.
        drumMilkLayer.DOLocalMoveY(Mathf.Lerp(0.087f, 0.382f, newScale), 1f);
    }

    public void DoConveyerBelt(Transform parent) {
        //New Check is that if bottle is Already Sealed and Filled with milk, then don't add it to Loop
        if(parent.GetChild(0).Find("Cap").gameObject.activeSelf || parent.GetChild(0).Find("MilkLayer").localScale.y > 0f) {
            GameObject bottle = parent.GetChild(0).gameObject;
            bottle.transform.parent = null;
            bottle.GetComponent<Interactable>().DetectNearestGround();
            return;
        }


        parent.GetChild(0).localPosition = Vector3.zero;
        GameObject temp = parent.GetChild(0).gameObject;
        // Dragging stays locked until filling finishes, so the bottle cannot be pulled off
        // mid-sequence.
        temp.GetComponent<Interactable>().isAllowToDrag = false;
        temp.transform.parent = bottleBelt.transform;
        temp.transform.localPosition = new Vector3(temp.transform.localPosition.x, 0f, temp.transform.localPosition.z);

        // The check uses more than 2 children, so with more than two already on the belt the
        // bottle is re-dropped rather than queued.
        if(bottleBelt.transform.childCount > 2)
            temp.GetComponent<Interactable>().InteractedWith();
        else {
            temp.transform.DOLocalMoveX(2.370f, 2f).SetDelay(0.5f).OnStart(() => {
                movingBottles++;
                SoundManager.instance.PlayLoop(converyBeltSound);
            }).OnComplete(() => {
                // The belt sound stops when the last moving bottle arrives.
                if(--movingBottles == 0) SoundManager.instance.StopLoop();
                SoundManager.instance.PlayEffect(fillingSound);
                MilkPS.Play();
                temp.transform.Find("MilkLayer").DOScaleY(1f, 3f).OnComplete(() => {
                    temp.GetComponent<Interactable>().isAllowToDrag = true;
                });
            });
        }
    }
}
