/*
 * Hands out objects when its collider is clicked. Start makes every held object undraggable and,
 * if asked, hidden. Each click activates the next object in arrayOfObjectsHolding in turn and
 * unparents it. It then either drops the object at instantiationPoint and calls InteractedWith, or
 * puts it under the cursor and hands ItemMover a begun touch. With isGenerateInfinite off and the
 * list used up, clicks instead draw this transform's remaining children from index 1.
 */
using UnityEngine;

[RequireComponent(typeof (PolygonCollider2D))]
public class ObjectGenerator : MonoBehaviour
{
    [HideInInspector]
    public int          currentIndexToActive = 0;

    [Header("For Objects Holding")]
    public GameObject[] arrayOfObjectsHolding = new GameObject[0];

    [Header("For Generation")]
    public Transform    instantiationPoint;

    [Space(10)]
    public bool         isGenerateInfinite    = true;
    public bool         isObjectToHideAutoAtStart;
    public bool         isObjectPickWhenClick;


    [Header("For Sounds")]
    public AudioClip    tappingSound;

    void Start()
    {
        for(int i=0; i< arrayOfObjectsHolding.Length; i++)
        {
            arrayOfObjectsHolding[i].GetComponent<Interactable>().isAllowToDrag = false;
            if (isObjectToHideAutoAtStart)
            {
                arrayOfObjectsHolding[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Unity's collider click message. CameraController.stop is set before the early return for an
    /// item already selected in ItemMover, and OnMouseUp clears it.
    /// </summary>
    private void OnMouseDown()
    {
        CameraController.stop = true;

        if (ItemMover.selectedItem != null)
        {
            return;
        }
        if(tappingSound != null)
        {
            SoundManager.instance.PlayEffect(tappingSound);
        }
        // In finite mode, once every held object has been given out, the array is no longer used.
        if (currentIndexToActive >= arrayOfObjectsHolding.Length && !isGenerateInfinite)
        {
            // Child 0 is never taken. Unparenting child 1 shifts the next child into index 1, so
            // repeated taps drain the children one by one. It is unparented before InteractedWith,
            // which may parent it to an area point.
            if (this.transform.childCount > 1)
            {
                Transform child = this.transform.GetChild(1);
                child.parent = null;
                child.gameObject.SetActive(true);
                child.transform.position = instantiationPoint.position;
                child.GetComponent<Interactable>().isAllowToDrag = true;
                child.GetComponent<Interactable>().InteractedWith();
            }
            return;
        }

        // Only reached in infinite mode, because finite mode returned above; for three objects,
        // index 3 wraps to 0.
        if (currentIndexToActive >= arrayOfObjectsHolding.Length)
        {
            currentIndexToActive = 0;
        }
        arrayOfObjectsHolding[currentIndexToActive].transform.parent = null;
        arrayOfObjectsHolding[currentIndexToActive].SetActive(true);
        arrayOfObjectsHolding[currentIndexToActive].GetComponent<Interactable>().isAllowToDrag = true;
        if (!isObjectPickWhenClick)
        {
            arrayOfObjectsHolding[currentIndexToActive].transform.position = instantiationPoint.position;
            arrayOfObjectsHolding[currentIndexToActive].GetComponent<Interactable>().InteractedWith();
        }
        else
        {
            // Places the object under the cursor on the z = 0 plane and passes ItemMover the same
            // screen position, so dragging starts at once.
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mousePos.z = 0; 
            arrayOfObjectsHolding[currentIndexToActive].transform.position = mousePos;
            ItemMover.instance.OnTouchBegin(Input.mousePosition);
        }

        // Advances after either branch, so the next click takes the following object.
        currentIndexToActive++;
    }

    private void OnMouseUp()
    {
        CameraController.stop = false;
    }
}
