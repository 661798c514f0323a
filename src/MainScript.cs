/*
 * Turns touch or mouse input into three static events, begin with a screen position, moved and
 * ended, which other components such as LockerObject subscribe to. It also publishes itself as a
 * static instance and exposes half the background sprite's height. Update reads only the first
 * touch. A press that begins over a UI element, or while a UI object is selected, raises no begin
 * event, but moved and ended still fire for it. isTouchEnabled chooses between the touch and mouse
 * paths.
 */
using UnityEngine;
using UnityEngine.EventSystems;

//Handles the basic implementation

[RequireComponent(typeof(CameraController))]
[RequireComponent(typeof(ItemMover))]
[RequireComponent(typeof(StateSaverAndLoader))]
public class MainScript : MonoBehaviour
{
    public static MainScript instance = null;

    public Transform bgTransform;

    /// <summary>
    /// The default parameter lets the event be raised without a position.
    /// </summary>
    public delegate void TouchBegin(Vector3 mousePosition = new Vector3());
    public static event TouchBegin OnMouseDown;

    public delegate void TouchMoved();
    public static event TouchMoved OnMouseMoved;

    public delegate void TouchEnded();
    public static event TouchEnded OnMouseEnded;
    
    public static float maxHeightFromCenter;

    private bool isTouchEnabled = true;
    
    // Start Script executation before anything
    private void Awake()
    {
        instance       = this;
        isTouchEnabled = true;
    }
    void OnEnable()
    {
        // Half the background sprite's world height; for a sprite 20 units tall this gives 10.
        // bgTransform must carry a SpriteRenderer.
        maxHeightFromCenter = bgTransform.GetComponent<SpriteRenderer>().bounds.size.y /2;
    }
    
    // Update is called once per frame
    void Update()
    {
        if (isTouchEnabled)
        {
            if (Input.touchCount > 0)
            {
                Touch touch = Input.GetTouch(0);

                if (touch.phase == TouchPhase.Began)
                {
                    if (EventSystem.current.IsPointerOverGameObject() || EventSystem.current.currentSelectedGameObject != null)
                    {
                        return;
                    }
                    // touch.position is a Vector2 and converts implicitly to a Vector3 with z = 0.
                    OnMouseDown(touch.position);
                }
                else if (touch.phase == TouchPhase.Moved)
                {
                    OnMouseMoved();
                }
                else if (touch.phase == TouchPhase.Ended)
                {
                    OnMouseEnded();
                }
            }
        }
        else
        {
            // Down is checked before Up and before held, so the frame the button goes down raises
            // only the begin event and not moved.
            if (Input.GetMouseButtonDown(0))
            {
                if (EventSystem.current.IsPointerOverGameObject() || EventSystem.current.currentSelectedGameObject != null)
                {
                    return;
                }
                OnMouseDown(Input.mousePosition);
            }
            else if (Input.GetMouseButtonUp(0))
            {
                OnMouseEnded();
            }
            else if (Input.GetMouseButton(0))
            {
                OnMouseMoved();
            }
        }
    }
}
