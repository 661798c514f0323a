/*
 * Makes a scene object draggable and decides where it lands when it is let go. ItemMover picks it
 * up, raises StartAction and EndAction, then calls InteractedWith. That method tests the listed
 * placement areas under the item, first with a small overlap circle and then with a downward
 * raycast. It snaps the item to a free child point of an area, parents it to an area, drops it
 * onto Ground, or sends it home with ResetMe. Sorting orders are shifted as a block so child
 * renderers keep their layering, and area sounds take priority over the item's own.
 */
using System;
using Anima2D;
using DG.Tweening;
using UnityEngine;
using Debug = UnityEngine.Debug;

[DisallowMultipleComponent]
public class Interactable : MonoBehaviour
{
	/// <summary>
	/// Raised through StartAction and EndAction; InteractableEventHandler subscribes to these for
	/// its touch effects.
	/// </summary>
	public delegate void OnTocuhStart();
	public delegate void OnTocuhEnded();
	public event OnTocuhStart OnTouchDown;
	public event OnTocuhEnded OnTouchEnded;

	//*************For Animation
	[Header("For Animation")]
	public AnimationClip animationToTrigger;

	[Header("For Sounds")]
	public AudioClip tappingSound;
	/// <summary>
	/// Fallback placement clips, used only when the area has none; with isLoopType they play
	/// through myAudioSource.
	/// </summary>
	public AudioClip[] arrayOfObjectPlacedSounds;
	public bool isLoopType;
	[HideInInspector]
	public AudioSource myAudioSource;

	//*************For Detecting To Interact
	public Collider2D[] arrayOfAreasToCollideWith = new Collider2D[0];
	public bool isAllowToDrag = true;
	public bool isCheckDownwards = true;

	[Space(10)]
	[HideInInspector]
	public Vector3 originalScale;
	[HideInInspector]
	public Vector3 originalPosition;
	[HideInInspector]
	public Quaternion originalRotation;
	protected Transform initParent;
	protected int initSortingOrder;
	protected bool initAllowToDrag;
	[HideInInspector]
	public GameObject lastInteractedWithObject;
	[HideInInspector]
	public bool isAllowToChangeAnimation = true;
	[HideInInspector]
	public bool isAllowToResetAnimationOnTouch = true;
	[Range(0f,1f)] public float ClipVolume = 0.5f;

	/// <summary>
	/// Width of the first child renderer, set in Start; InteractedWith probes a circle of a quarter
	/// of it, so a sprite 2 units wide probes with radius 0.5.
	/// </summary>
	private float boundsArea = 0.25f;

	private void Awake()
	{
		originalScale = transform.localScale;
		originalPosition = transform.localPosition;
		gameObject.layer = LayerMask.NameToLayer("InteractableObject");
	}
	public void Start()
	{	
		initParent = transform.parent;
		originalRotation = transform.localRotation;
		initAllowToDrag = isAllowToDrag;
		// Baseline that ResetMe hands back to ChangeMySortingOrderAccordingToPlace.
		initSortingOrder = GetLowesetSortingOrder();
		// Prefers a SpriteRenderer and falls back to a SkinnedMeshRenderer without a null check,
		// so the children must hold one of the two.
		boundsArea = GetComponentInChildren<SpriteRenderer>() ? GetComponentInChildren<SpriteRenderer>().bounds.size.x : GetComponentInChildren<SkinnedMeshRenderer>().bounds.size.x;
		// Loop-type items get their own looping AudioSource, which PlayLoopSound fills and
		// StopLoopSound empties.
		if (isLoopType)
		{
			gameObject.AddComponent(typeof (AudioSource));
			myAudioSource = gameObject.GetComponent<AudioSource> ();
			myAudioSource.playOnAwake = false;
			myAudioSource.loop = true;
			myAudioSource.volume = ClipVolume;
		}
	}

	/// <summary>
	/// Runs once after a drag ends. The first matching area wins and returns; Ground hits only set
	/// a flag, so the Ground and raycast fallbacks run only when no area matched.
	/// </summary>
	public virtual void InteractedWith()
	{
		bool _contactGround = false;
		var collidersInArea = Physics2D.OverlapCircleAll(transform.position, boundsArea/4f);
		for (int i = 0; i < collidersInArea.Length; i++)
		{
			if (collidersInArea[i].GetComponent<PlacingObjectData>() && collidersInArea[i].GetComponent<PlacingObjectData>().enabled)
			{
				for (int areaIndex = 0; areaIndex < arrayOfAreasToCollideWith.Length; areaIndex++)
					if (collidersInArea[i].GetInstanceID() == arrayOfAreasToCollideWith[areaIndex].GetInstanceID())
					{
						Debug.Log("Object is dragged inside an area");
						var POD = collidersInArea[i].GetComponent<PlacingObjectData>();
						if (POD.arrayOfPoints.Length != 0)
						{
							var indexToMove = FindNearestAvailableChildPointInArea(areaIndex);
							// No free point in this area, so the next listed area is tried.
							if (indexToMove == -1)
								continue;
							PlayARandomPlaceOrItemSound(POD.arrayOfObjectPlacedSounds, POD.isLoopType, POD.myAudioSource);
							var newParentPoint = POD.arrayOfPoints[indexToMove];
							transform.parent = newParentPoint;
							transform.localScale = originalScale;
							transform.localRotation = originalRotation;
							ChangeMySortingOrderAccordingToPlace(POD.getSortingOrderToPlace);
							// The item is reparented at once and then tweened in world space from
							// the drop spot to the point; the area's placed event fires when the
							// move completes.
							transform.DOMove(newParentPoint.position, 0.25f).OnComplete(() =>
							{
								POD.PlayObjectPlacedEvent(POD.arrayOfPoints[indexToMove]);
							});
							// A resetting area shrinks the item to zero and sends it home; the
							// early return leaves lastInteractedWithObject unset.
							if (POD.isTouchedObjectReset)
							{
								transform.DOScale(0f, 0.25f).OnComplete(() =>
								{
									ResetMe();
								});
								return;
							}
							else if (POD.clipToPlay != null)
							{
								// The area's clip takes precedence over the item's
								// animationToTrigger.
								GetComponent<Animator>().Play(POD.clipToPlay.name);
							}
							else if (animationToTrigger != null && POD.enabled)
							{
								// The item is pinned to the point and the move tween completed at
								// once, raising the placed event, so the area's animation plays with
								// the item in place.
								transform.localPosition = Vector3.zero;
								transform.DOComplete();
								POD.GetComponent<Animator>().Play(animationToTrigger.name);
								if (POD.GetComponent<Interactable>())
								{
									POD.GetComponent<Interactable>().isAllowToChangeAnimation = false;
								}
							}
						}
						else
						{
							transform.parent = POD.transform;
							transform.localScale = originalScale;
							ChangeMySortingOrderAccordingToWorld();
							if (animationToTrigger != null)
							{
								GetComponent<Animator>().Play(animationToTrigger.name);
							}
						}
						// Remembered so ItemMover can restore the area's first clip and stop its
						// loop sound when this item is picked up again.
						lastInteractedWithObject = POD.gameObject;
						return;
					}
			}
			else if (collidersInArea[i].CompareTag("Ground"))
			{
				_contactGround = true;
			}
		}
		if (_contactGround)
		{
			ChangeMySortingOrderAccordingToWorld();
			return;
		}
		// With downward checks off, the item falls to the nearest Ground below or goes home.
		if (!isCheckDownwards)
		{
			DetectNearestGround();
			return;
		}

		bool _groundBelow = false;
		// Second pass: a ray cast straight down from the pivot, with the same area match against
		// everything it crosses.
		var pinpointArea = Physics2D.RaycastAll(transform.position, Vector3.down*3f);
		for (int i = 0; i < pinpointArea.Length; i++)
		{
			if (pinpointArea[i].collider.GetComponent<PlacingObjectData>() && pinpointArea[i].collider.GetComponent<PlacingObjectData>().enabled)
			{
				for (int areaIndex = 0; areaIndex < arrayOfAreasToCollideWith.Length; areaIndex++)
					if (pinpointArea[i].collider.GetInstanceID() == arrayOfAreasToCollideWith[areaIndex].GetInstanceID())
					{
						Debug.Log("We raycasted and get an area with points or nor..");
						var POD = pinpointArea[i].collider.GetComponent<PlacingObjectData>();
						if (POD.arrayOfPoints.Length != 0)
						{
							var indexToMove = FindNearestAvailableChildPointInArea(areaIndex);
							if (indexToMove == -1)
								continue;
							PlayARandomPlaceOrItemSound(POD.arrayOfObjectPlacedSounds, POD.isLoopType, POD.myAudioSource);
							var newParentPoint = POD.arrayOfPoints[indexToMove];
							transform.parent = newParentPoint;
							transform.localScale = originalScale;
							transform.localRotation = originalRotation;
							ChangeMySortingOrderAccordingToPlace(POD.getSortingOrderToPlace);

							transform.DOMove(newParentPoint.position, 0.25f).OnComplete(() =>
							{
								POD.PlayObjectPlacedEvent(POD.arrayOfPoints[indexToMove]);
							});
							// Unlike the overlap pass, the shrink does not return here, so the
							// clip check still runs and lastInteractedWithObject is still set.
							if (POD.isTouchedObjectReset)
							{
								transform.DOScale(0f, 0.25f).OnComplete(() =>
								{
									ResetMe();
								});
							}
							if (POD.clipToPlay != null)
							{
								GetComponent<Animator>().Play(POD.clipToPlay.name);
							}
						}
						else
						{
							transform.parent = POD.transform;
							transform.localScale = originalScale;
							// Keeps x, drops to the area's pivot height with z at 0, and re-sorts
							// by height only after landing.
							transform.DOMove(new Vector3(transform.position.x, pinpointArea[i].collider.transform.position.y, 0f), 0.5f).OnComplete(() =>
							{
								ChangeMySortingOrderAccordingToWorld();
							});
							if (animationToTrigger != null)
							{
								GetComponent<Animator>().Play(animationToTrigger.name);
							}
						}
						lastInteractedWithObject = POD.gameObject;
						return;
					}
			}
			else if (pinpointArea[i].collider.CompareTag("Ground"))
			{
				_groundBelow = true;
			}
		}
		// Ground below without a matching area means drop onto it; nothing below at all sends the
		// item home.
		if (_groundBelow)
		{
			DetectNearestGround();
			return;
		}
		ResetMe();

	}
	/// <summary>
	/// Returns a point index or -1. Free points score their distance, the point the item is already
	/// parented to scores -1 so it always wins. Example: scores 100, 2.5 and 1.2 start with min 100
	/// and index -1, then take index 1 and finally 2; if every score is 100 the result stays -1.
	/// </summary>
	protected int FindNearestAvailableChildPointInArea(int Index)
	{
		var POD = arrayOfAreasToCollideWith[Index].GetComponent<PlacingObjectData>();
		var arrayOfDistances = new float[POD.arrayOfPoints.Length];
		for (int j = 0; j < arrayOfDistances.Length; j++)
		{
			// Points taken by another item score 100 and are never chosen.
			if (POD.arrayOfPoints[j].childCount == 0)
			{
				arrayOfDistances[j] = Vector3.Distance(transform.position, POD.arrayOfPoints[j].position);
			}
			else if (transform.parent != null && transform.parent.GetInstanceID() == POD.arrayOfPoints[j].GetInstanceID())
			{
				arrayOfDistances[j] = -1f;
			}
			else
			{
				arrayOfDistances[j] = 100f;
			}
			
		}
		var min = arrayOfDistances[0];
		var val = arrayOfDistances[0] != 100f ? 0 : -1;

		for (int i = 1; i < arrayOfDistances.Length; i++)
		{
			if (min > arrayOfDistances[i])
			{
				min = arrayOfDistances[i];
				val = i;
			}

		}
		return val;
	}
	/// <summary>
	/// With isLoop, the area's own AudioSource loops a random clip; otherwise SoundManager plays
	/// one once.
	/// </summary>
	protected void PlayARandomPlaceOrItemSound(AudioClip[] PODSounds,bool isLoop, AudioSource mySource)
	{
		if (PODSounds.Length != 0)
		{
			if (isLoop)
			{
				mySource.clip = PODSounds[UnityEngine.Random.Range(0, PODSounds.Length)];
				mySource.Play();
			}
			else
			{
				var clipToPlay = PODSounds[UnityEngine.Random.Range(0, PODSounds.Length)];
				SoundManager.instance.PlayEffect(clipToPlay);
			}
		}
		else
		{
			// Only when the area has no clips do the item's own clips play, looped through
			// PlayLoopSound for loop-type items.
			if(arrayOfObjectPlacedSounds.Length != 0)
			{
				if(isLoopType)
					PlayLoopSound();
				else
				{
					var clipToPlay = arrayOfObjectPlacedSounds[UnityEngine.Random.Range(0, arrayOfObjectPlacedSounds.Length)];
					SoundManager.instance.PlayEffect(clipToPlay);
				}
			}
		}
		
		
	}

	/// <summary>
	/// With onGround false, picks the closest Ground under the item, measured from the pivot to the
	/// Ground object's pivot rather than to the hit point, and only under 100 units. With onGround
	/// true, Ground within a 0.1 radius means the item stays put and is only re-sorted.
	/// </summary>
	public void DetectNearestGround(bool onGround = false)
	{
		if (!onGround)
		{
			var pinpointArea = Physics2D.RaycastAll(transform.position, Vector3.down * 3f);
			var minimum = 100f;
			GameObject goUnderMainObj = null;
			for (int i = 0; i < pinpointArea.Length; i++)
			{
				if (pinpointArea[i].collider.CompareTag("Ground") && minimum > Vector3.Distance(transform.position,pinpointArea[i].transform.position))
				{
					minimum = Vector3.Distance(transform.position, pinpointArea[i].transform.position);
					goUnderMainObj = pinpointArea[i].collider.gameObject;
				}
			}
			// With no Ground hit below there is nothing to drop onto, so the item goes home.
			if (goUnderMainObj == null)
			{
				ResetMe();
				return;
			}
			// Tweens only y so the dropped x is kept; sorting and scale follow the new height
			// after landing.
			transform.DOMoveY(goUnderMainObj.transform.position.y, 0.5f).OnComplete(() =>
			{
				ChangeMySortingOrderAccordingToWorld();
			});
		}
		else
		{
			//We must check if we are with a ground nothing to stand on from all objects..
			var collidersInArea = Physics2D.OverlapCircleAll(transform.position, 0.1f);
			for (int i = 0; i < collidersInArea.Length; i++)
			{
				if (collidersInArea[i].CompareTag("Ground"))
				{
					//we have found a ground therefore do not move the object that's it...
					ChangeMySortingOrderAccordingToWorld();
					return;
				}
			}
			DetectNearestGround();
		}
	}
	/// <summary>
	/// Restores the transform and drag permission captured in Awake and Start, and puts the
	/// renderers back on the Default layer at their starting orders.
	/// </summary>
	public void ResetMe()
	{
		transform.parent = initParent;
		transform.localScale = originalScale;
		transform.localPosition = originalPosition;
		transform.localRotation = originalRotation;
		isAllowToDrag = initAllowToDrag;
		ChangeMySortingOrderAccordingToPlace(initSortingOrder);
	}

	public void StartAction()
	{
		if (OnTouchDown != null)
			OnTouchDown();
	}

	public void EndAction()
	{
		if (OnTouchEnded != null)
			OnTouchEnded();
	}

	/// <summary>
	/// Lower items sort in front: the order is the distance in hundredths between
	/// maxHeightFromCenter and the item's y. With maxHeightFromCenter 5, y 1.5 gives |500 - 150| =
	/// 350 and y -2 gives 700. Scale follows height through ItemMover first.
	/// </summary>
	public void ChangeMySortingOrderAccordingToWorld()
	{
		var val = (int)(transform.position.y * 100f);
		val = Mathf.Abs((int) (MainScript.maxHeightFromCenter * 100f) - val);
		ItemMover.instance.ChangeMyScaleAccordingToWorld(this.transform);
		ChangeMySortingOrderAccordingToPlace(val);
	}
	/// <summary>
	/// Needs at least one SpriteRenderer or SpriteMeshInstance among the children, inactive ones
	/// included; with neither, the seed read from an empty array throws.
	/// </summary>
	public int GetLowesetSortingOrder()
	{
		SpriteRenderer[] allChildSprites = GetComponentsInChildren<SpriteRenderer>(true);
		SpriteMeshInstance[] allSpriteMeshInstances = GetComponentsInChildren<SpriteMeshInstance>(true);
		var minimumOrder = allChildSprites.Length != 0 ? allChildSprites[0].sortingOrder : allSpriteMeshInstances[0].sortingOrder;
		for (int i = 0; i < allChildSprites.Length; i++)
		{
			if (minimumOrder > allChildSprites[i].sortingOrder)
			{
				minimumOrder = allChildSprites[i].sortingOrder;
			}
		}
		for (int i = 0; i < allSpriteMeshInstances.Length; i++)
		{
			if (minimumOrder > allSpriteMeshInstances[i].sortingOrder)
			{
				minimumOrder = allSpriteMeshInstances[i].sortingOrder;
			}
		}
		return minimumOrder;
	}

	/// <summary>
	/// ItemMover compares this across overlapping items to grab the one drawn on top.
	/// </summary>
	public int GetHighestSortingOrder()
	{
		SpriteRenderer[] allChildSprites = GetComponentsInChildren<SpriteRenderer>(true);
		SpriteMeshInstance[] allSpriteMeshInstances = GetComponentsInChildren<SpriteMeshInstance>(true);
		var maximumOrder = allChildSprites.Length != 0 ? allChildSprites[0].sortingOrder : allSpriteMeshInstances[0].sortingOrder;
		for (int i = 0; i < allChildSprites.Length; i++)
		{
			if (maximumOrder < allChildSprites[i].sortingOrder)
			{
				maximumOrder = allChildSprites[i].sortingOrder;
			}
		}
		for (int i = 0; i < allSpriteMeshInstances.Length; i++)
		{
			if (maximumOrder < allSpriteMeshInstances[i].sortingOrder)
			{
				maximumOrder = allSpriteMeshInstances[i].sortingOrder;
			}
		}

		return maximumOrder;
	}

	/// <summary>
	/// Shifts every child renderer so the lowest one lands on order and the rest keep their gaps.
	/// Example: orders 3, 5 and 8 with order 20 become 20, 22 and 25. Setting the layer also takes
	/// the item off Drag_Layer after a drag.
	/// </summary>
	public void ChangeMySortingOrderAccordingToPlace(int order, string sortingOrderLayer = "Default")
	{
		// Taken once before the loops, because the loops rewrite the orders it is computed from.
		var lowestSortingOrder = GetLowesetSortingOrder();
		//***Reordering Sprites        
		SpriteRenderer[] allChildSprites = GetComponentsInChildren<SpriteRenderer>(true);
		SpriteMeshInstance[] allSpriteMeshInstances = GetComponentsInChildren<SpriteMeshInstance>(true);
		var delta = 0;
		for (int i = 0; i < allChildSprites.Length; i++)
		{
			allChildSprites[i].sortingLayerName = sortingOrderLayer;
			delta = allChildSprites[i].sortingOrder - lowestSortingOrder;
			allChildSprites[i].sortingOrder = order + delta;
		}
		for (int i = 0; i < allSpriteMeshInstances.Length; i++)
		{
			allSpriteMeshInstances[i].sortingLayerName = sortingOrderLayer;
			delta = allSpriteMeshInstances[i].sortingOrder - lowestSortingOrder;
			allSpriteMeshInstances[i].sortingOrder = order + delta;
		}
	}

	public void PlayLoopSound()
	{
		if(myAudioSource != null)
		{
			myAudioSource.clip = arrayOfObjectPlacedSounds[UnityEngine.Random.Range(0, arrayOfObjectPlacedSounds.Length)];
			myAudioSource.Play();
		}
	}

	/// <summary>
	/// ItemMover calls this on each pickup, so a placed loop stops when the item leaves.
	/// </summary>
	public void StopLoopSound()
	{
		if(myAudioSource != null)
		{
			myAudioSource.Stop();
			myAudioSource.clip = null;
		}
	}
}
