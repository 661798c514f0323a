/*
 * Describes a drop area: the points where items sit, the sorting order and layer items receive
 * when placed, and the clip and sounds tied to placement. Sorting values come either from the
 * inspector fields (manual mode) or from a reference SpriteRenderer or Anima2D SpriteMeshInstance,
 * with the order one above the reference. OnEnable can collect the direct children as points.
 * Start makes the collider a trigger and, for loop type, adds a looping AudioSource. Subscribers
 * receive OnObjectPlaced through PlayObjectPlacedEvent.
 */
using UnityEngine;
using Anima2D;

public class PlacingObjectData : MonoBehaviour
{
    public delegate void ObjectPlacedTo(Transform objectPlacingPoint);
    public event         ObjectPlacedTo OnObjectPlaced; 
    
    public bool            isTouchedObjectReset;

    [Header("For Modes")]
    public bool            isManualMode;
    public SpriteRenderer  objectForReference_SP;
    public SpriteMeshInstance  objectForReference_SMI;
    public int             sortingOrderOfPlacingObject;
    public string          sortingLayerNameOfPlacingObject;
    /// <summary>
    /// Recomputed and stored on every read outside manual mode. If both references are set, the
    /// SpriteMeshInstance wins because it is checked second: sprite order 4 and mesh order 7 give
    /// 8. With neither set, the stored value is returned.
    /// </summary>
    public int getSortingOrderToPlace
    {
        get
        {
            if (!isManualMode)
            {
                if (objectForReference_SP != null)
                {
                    sortingOrderOfPlacingObject = objectForReference_SP.sortingOrder + 1;
                }
                if (objectForReference_SMI != null)
                {
                    sortingOrderOfPlacingObject = objectForReference_SMI.sortingOrder + 1;
                }
                return sortingOrderOfPlacingObject;
            }
            return sortingOrderOfPlacingObject;
        }
    }
    /// <summary>
    /// Uses the same precedence as the order: the SpriteMeshInstance's layer overrides the
    /// SpriteRenderer's, and with neither set the stored name remains.
    /// </summary>
    public string getSortingLayerNameToPlace
    {
        get
        {
            if (!isManualMode)
            {
                if (objectForReference_SP != null)
                {
                    sortingLayerNameOfPlacingObject = objectForReference_SP.sortingLayerName;
                }
                if (objectForReference_SMI != null)
                {
                    sortingLayerNameOfPlacingObject = objectForReference_SMI.sortingLayerName;
                }
                return sortingLayerNameOfPlacingObject;
            }
            return sortingLayerNameOfPlacingObject;
        }
    }
    

    [Header("For Points Get")]
    public bool            isAutoGet;
    /// <summary>
    /// Order matters: LockerObject pairs point j with child j of the area.
    /// </summary>
    public Transform[]     arrayOfPoints;

    public AnimationClip   clipToPlay;
    public AudioClip[]     arrayOfObjectPlacedSounds;
    public bool            isLoopType;
    [Range(0, 1)]
    public float           ClipVolume = 0.5f;

    [HideInInspector]
    public AudioSource     myAudioSource; //for loop type

    [HideInInspector]
    public Collider2D      myCollider2D;

    
    void OnEnable()
    {
        // Rebuilt on every enable, so children added while disabled are picked up.
        if (isAutoGet)
        {
            int pointCount = this.transform.childCount;
            arrayOfPoints  = new Transform[pointCount];
            for (int i = 0; i < pointCount; i++)
            {
                arrayOfPoints[i] = this.transform.GetChild(i);
            }
        }

        // Only the order is precomputed here; the layer name is resolved when its getter is read.
        if (!isManualMode)
        {
            if (objectForReference_SP != null)
            {
                sortingOrderOfPlacingObject = objectForReference_SP.sortingOrder + 1;
            }
            if (objectForReference_SMI != null)
            {
                sortingOrderOfPlacingObject = objectForReference_SMI.sortingOrder + 1;
            }
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        myCollider2D           = this.GetComponent<Collider2D>();
        // As a trigger, the collider reports overlaps without physically pushing placed items.
        myCollider2D.isTrigger = true;

        if (isLoopType)
        {
            gameObject.AddComponent(typeof(AudioSource));
            myAudioSource             = gameObject.GetComponent<AudioSource>();
            myAudioSource.playOnAwake = false;
            myAudioSource.loop        = true;
            // No clip is assigned here; volume comes from ClipVolume, and playback waits for a
            // clip set elsewhere.
            myAudioSource.volume      = ClipVolume;
        } 
    }

    /// <summary>
    /// Also clears the clip, so nothing plays again until a new clip is assigned.
    /// </summary>
    public void StopLoopSound()
    {
        if(myAudioSource != null)
        {
            myAudioSource.Stop();
            myAudioSource.clip = null;
        }
    }

    public void PlayObjectPlacedEvent(Transform pointObject)
    {
        // With no subscribers, raising the event does nothing.
        if (OnObjectPlaced != null)
        {
            OnObjectPlaced(pointObject);
        }
    }
}
