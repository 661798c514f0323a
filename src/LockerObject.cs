/*
 * Opens and closes a container, either by tweening its local Y rotation with DOTween (angle mode)
 * or by swapping an open image and a closed image, and makes the items held in the listed collider
 * areas draggable or not. When it works independently, it subscribes to MainScript's touch events,
 * and each touch toggles the state through the CurrentState setter, which calls OpenTheLocker or
 * CloseTheLocker. Start records the starting Y angle, locks the contents, caches the bounds of the
 * two images when not in angle mode, and then sets the state to closed. In angle mode the stop
 * flag blocks further toggles until the running tween completes. Contents unlock only after the
 * opening tween finishes, but they lock as soon as closing begins.
 */
using UnityEngine;
using DG.Tweening;

public class LockerObject : MonoBehaviour
{
    [Header("Angle Based")]
    [Range(-360,360)] //Give an angle to rotate so that locker can be opened
    public float     rotationAngleY;
    float            defaultRotationY;
    private lockerState    currentState;
    /// <summary>
    /// Set by a touch in angle mode and cleared in each tween's OnComplete, so taps during the
    /// one-second rotation are ignored.
    /// </summary>
    bool stop;
    /// <summary>
    /// When true, LockObjects and UnlockObjects also deactivate and reactivate each area's
    /// GameObject, not only its collider.
    /// </summary>
    public bool isToHideAlsoWhenClosed;

    [Header("Object Turn Based")]
    public GameObject OpenStateImage;
    public GameObject CloseStateImage;
    /// <summary>
    /// Captured once in Start, so hit tests use the image positions at that moment.
    /// </summary>
    Bounds openStateBound;
    Bounds closeStateBound;
    public bool isColliderBased;

    [Header("For Sounds")]
    public AudioClip openingSound;
    public AudioClip closingSound;

    /// <summary>
    /// Every element needs a PlacingObjectData component, because LockObjects and UnlockObjects
    /// read its arrayOfPoints without a null check.
    /// </summary>
    public Collider2D[] arrayOfAreaUnderConsidration=new Collider2D[0]; // area under consideration

    /// <summary>
    /// Only decides whether MainScript touch events are subscribed; when false, state changes must
    /// come through CurrentState or the public open and close methods.
    /// </summary>
    public bool       isWorkingIndependently = true;
    [Space(10)]
    public bool       isAngleBased           = true;


    /// <summary>
    /// The setter acts even when the value is unchanged, so assigning close twice plays the closing
    /// sound and runs the close logic twice.
    /// </summary>
    public lockerState CurrentState
    {
        get
        {
            return currentState;
        }
        set
        {
            currentState = value;
            if (currentState == lockerState.open)
            {
                OpenTheLocker();
                return;
            }

            if (currentState == lockerState.close)
            {
                CloseTheLocker();
                return;
            }
        }
    }


    void OnEnable()
    {
        if(isWorkingIndependently)
        {
            MainScript.OnMouseDown  += OnTouchBegin;
            MainScript.OnMouseEnded += OnTouchEnded;
        }
    }

    void OnDisable()
    {
        if (isWorkingIndependently)
        {
            MainScript.OnMouseDown  -= OnTouchBegin;
            MainScript.OnMouseEnded -= OnTouchEnded;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Recorded before any rotation so that CloseTheLocker has an angle to return to.
        this.defaultRotationY = this.transform.rotation.eulerAngles.y;
        this.LockObjects();

        if (!isAngleBased)
        {
            if (isColliderBased)
            {
                // isColliderBased chooses whether hits are tested against the images' Collider2D
                // bounds or their SpriteRenderer bounds.
                openStateBound  = OpenStateImage.GetComponent<Collider2D>().bounds;
                closeStateBound = CloseStateImage.GetComponent<Collider2D>().bounds;
            }
            else
            {
                openStateBound  = OpenStateImage.GetComponent<SpriteRenderer>().bounds;
                closeStateBound = CloseStateImage.GetComponent<SpriteRenderer>().bounds;
            }
        }
        // Going through the property runs CloseTheLocker, which plays the closing sound, locks
        // again, and in angle mode tweens to the angle it already has, clearing stop on
        // completion.
        CurrentState = lockerState.close;
    }
    
    /// <summary>
    /// In angle mode any touch anywhere toggles the state, with no hit test. In image mode the
    /// screen point is converted to world space and only toggles when it falls inside the bounds of
    /// the image for the current state.
    /// </summary>
    void OnTouchBegin(Vector3 mousePosition)
    {
        if (isAngleBased)
        {
            // Set on every touch in angle mode, even one ignored because a tween is still running;
            // OnTouchEnded clears it.
            CameraController.stop = true;
            if (!this.stop)
            {
                this.stop = true;
                if (CurrentState == lockerState.close)
                {
                    CurrentState = lockerState.open;
                    return;
                }
                CurrentState = lockerState.close;
            }
        }
        else
        {
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(mousePosition);
            // Bounds.Contains also tests z, so the point is flattened onto the z = 0 plane of the
            // 2D bounds.
            mousePos.z       = 0;
            if (CurrentState == lockerState.close)
            {
                if (closeStateBound.Contains(mousePos))
                {
                    CameraController.stop = true;
                    CurrentState = lockerState.open;
                }
            }
            else
            {
                if (openStateBound.Contains(mousePos))
                {
                    CameraController.stop = true;
                    CurrentState = lockerState.close;       
                }
            }
        }
    }
    /// <summary>
    /// Releases the camera flag set in OnTouchBegin, whichever mode set it.
    /// </summary>
    void OnTouchEnded()
    {
        CameraController.stop = false;
    }


    public void OpenTheLocker()
    {
        SoundManager.instance.PlayEffect(openingSound);

        if (isAngleBased)
        {
            // X and Z are kept from the current rotation. For example, with a starting Y of 0 and
            // rotationAngleY of 120, opening rotates to 120 and closing back to 0, each over one
            // second by the shortest path.
            this.transform.DOLocalRotate(new Vector3(this.transform.rotation.eulerAngles.x, this.rotationAngleY, this.transform.rotation.eulerAngles.z), 1, RotateMode.Fast)
                .OnComplete(() =>
                {
                    this.UnlockObjects();
                    this.stop = false;
                });
        }
        else
        {
            CloseStateImage.SetActive(false);
            OpenStateImage.SetActive(true);

            this.UnlockObjects();
        }
    }
    public void CloseTheLocker()
    {
        SoundManager.instance.PlayEffect(closingSound);
        if (isAngleBased)
        {
            // Contents are locked before the door turns, so nothing can be dragged while it is
            // closing.
            this.LockObjects();

            this.transform.DOLocalRotate(new Vector3(this.transform.rotation.eulerAngles.x, this.defaultRotationY, this.transform.rotation.eulerAngles.z), 1, RotateMode.Fast)
                .OnComplete(() =>
                {
                    this.stop = false;
                });
        }
        else
        {
            LockObjects();

            OpenStateImage.SetActive(false);
            CloseStateImage.SetActive(true);
        }
    }
    

    /// <summary>
    /// If an area has no points, each of its direct children must carry an Interactable. Otherwise,
    /// for each point index j, the first child of the area's child j is locked if it is an
    /// Interactable. For example, with three points where only the second holds an item, only that
    /// item is locked. The area needs at least as many children as points.
    /// </summary>
    public void LockObjects()
    {
        #region for all object disable
        for (int i = 0; i < arrayOfAreaUnderConsidration.Length; i++)
        {
            if (arrayOfAreaUnderConsidration[i].GetComponent<PlacingObjectData>().arrayOfPoints.Length == 0)
            {
                for (int j = 0; j < arrayOfAreaUnderConsidration[i].transform.childCount; j++)
                {
                    arrayOfAreaUnderConsidration[i].transform.GetChild(j).GetComponent<Interactable>().isAllowToDrag = false;
                }
            }
            else
            {
                for (int j = 0; j < arrayOfAreaUnderConsidration[i].GetComponent<PlacingObjectData>().arrayOfPoints.Length; j++)
                {
                    if(arrayOfAreaUnderConsidration[i].transform.GetChild(j).childCount > 0 && arrayOfAreaUnderConsidration[i].transform.GetChild(j).GetChild(0).GetComponent<Interactable>())
                    {
                        arrayOfAreaUnderConsidration[i].transform.GetChild(j).GetChild(0).GetComponent<Interactable>().isAllowToDrag = false;
                    }
                }
            }
        }
        #endregion

        // Runs after the items are locked, so the area stops responding through its collider and,
        // optionally, is hidden.
        for (int i = 0; i < arrayOfAreaUnderConsidration.Length; i++)
        {
            arrayOfAreaUnderConsidration[i].enabled = false;
            if (isToHideAlsoWhenClosed)
            {
                arrayOfAreaUnderConsidration[i].gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Mirrors LockObjects with the same traversal, setting isAllowToDrag to true and re-enabling,
    /// and optionally reactivating, each area.
    /// </summary>
    void UnlockObjects()
    {
        for (int i = 0; i < arrayOfAreaUnderConsidration.Length; i++)
        {
            if (arrayOfAreaUnderConsidration[i].GetComponent<PlacingObjectData>().arrayOfPoints.Length == 0)
            {
                for (int j = 0; j < arrayOfAreaUnderConsidration[i].transform.childCount; j++)
                {
                    arrayOfAreaUnderConsidration[i].transform.GetChild(j).GetComponent<Interactable>().isAllowToDrag = true;
                }
            }
            else
            {
                for (int j = 0; j < arrayOfAreaUnderConsidration[i].GetComponent<PlacingObjectData>().arrayOfPoints.Length; j++)
                {
                    if (arrayOfAreaUnderConsidration[i].transform.GetChild(j).childCount > 0 && arrayOfAreaUnderConsidration[i].transform.GetChild(j).GetChild(0).GetComponent<Interactable>())
                    {
                        arrayOfAreaUnderConsidration[i].transform.GetChild(j).GetChild(0).GetComponent<Interactable>().isAllowToDrag = true;
                    }
                }
            }
        }

        for (int i = 0; i < arrayOfAreaUnderConsidration.Length; i++)
        {
            arrayOfAreaUnderConsidration[i].enabled = true;
            if (isToHideAlsoWhenClosed)
            {
                arrayOfAreaUnderConsidration[i].gameObject.SetActive(true);
            }
        }
    }
}

/// <summary>
/// The CurrentState setter acts only on these two values.
/// </summary>
public enum lockerState
{
    open,
    close
}
