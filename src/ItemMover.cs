/*
 * Turns MainScript's pointer events into dragging of Interactable objects. A press grabs the
 * draggable item under the pointer with the highest sorting order, detaches it, moves its
 * renderers to Drag_Layer and locks the camera. Moves make it follow the pointer, clamped
 * vertically to the camera, and scale it by height. A release waits briefly and then lets the item
 * place itself through InteractedWith. The static instance and selectedItem are shared with other
 * scripts.
 */
using System.Collections;
using System.Collections.Generic;
using Anima2D;
using DG.Tweening;
using UnityEngine;

public class ItemMover : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; Interactable calls through it to rescale items by height.
	/// </summary>
	public static ItemMover instance;

	Camera myCamera;
	Vector3 location;

	[Header("For Checking")]
	public LayerMask interactableLayer;

	public static GameObject selectedItem;
	public static Vector3 previousPosition;
	bool stop;

	Vector3 offset;

	Vector3 curScreenPoint, curPosition;

	[Header("For Scaling Limits")]
	public float TopYLimit;
	public float BottomYLimit = -2f;
	float screenMaxHeight;
	[Range(0,1f)]public float minScaling = 0.4f;
	[Range(0, 1f)] public float maxScaling = 1f;

	void Awake()
	{
		instance = this;
	}
	void OnEnable () {
		MainScript.OnMouseDown += OnTouchBegin;
		MainScript.OnMouseMoved += OnTouchMoved;
		MainScript.OnMouseEnded += OnTouchEnded;
	}
	void OnDisable () {
		MainScript.OnMouseDown -= OnTouchBegin;
		MainScript.OnMouseMoved -= OnTouchMoved;
		MainScript.OnMouseEnded -= OnTouchEnded;
	}
    void Start()
    {
		myCamera = Camera.main;
		screenMaxHeight = MainScript.maxHeightFromCenter;
	}
	public void OnTouchBegin(Vector3 mosPos)
	{
		location = myCamera.ScreenToWorldPoint(mosPos);
		location.z = 0f;
		// Stays set from a successful grab until FinishDrag ends, including its 0.05 second wait,
		// so no second item can be grabbed meanwhile.
		if (!stop)
		{
			var collider = Physics2D.OverlapCircleAll(location, 0.1f, interactableLayer);
			// Items whose highest order is -100 or lower can never be grabbed.
			int highestOrder = -100;
			int colliderIndex = -1;
			for (int j = 0; j < collider.Length; j++)
			{
				if (collider[j].GetComponent<Interactable>() && collider[j].GetComponent<Interactable>().isAllowToDrag && collider[j].GetComponent<Interactable>().GetHighestSortingOrder() > highestOrder)
				{
					highestOrder = collider[j].GetComponent<Interactable>().GetHighestSortingOrder();
					colliderIndex = j;
				}
			}
			if (colliderIndex != -1)
			{
				if (collider[colliderIndex].GetComponent<Interactable>().tappingSound)
				{
					SoundManager.instance.PlayEffect(collider[colliderIndex].GetComponent<Interactable>().tappingSound);
				}
				CameraController.stop = true;
				stop = true;
				selectedItem = collider[colliderIndex].gameObject;
				// Detached so it moves in world space; InteractedWith later reparents it or
				// ResetMe restores its first parent.
				selectedItem.transform.parent = null;
				selectedItem.transform.localRotation = selectedItem.GetComponent<Interactable>().originalRotation;
				previousPosition = selectedItem.transform.position;
				selectedItem.GetComponent<Interactable>().StartAction();
				//*******SortingOrderSetting*******//
				SpriteRenderer[] allChildSprites = selectedItem.GetComponentsInChildren<SpriteRenderer>();
				foreach (var item in allChildSprites)
				{
					item.sortingLayerName = "Drag_Layer";
				}
				SpriteMeshInstance[] allSpriteMeshInstances = selectedItem.GetComponentsInChildren<SpriteMeshInstance>();
				foreach (var item in allSpriteMeshInstances)
				{
					item.sortingLayerName = "Drag_Layer";
				}
				//*******SortingOrderSetting*******//
				offset = selectedItem.transform.position - myCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f));
				PlacingObjectData[] allPODataInChildren = selectedItem.GetComponentsInChildren<PlacingObjectData>(true);
				for (int m = 0; m < allPODataInChildren.Length; m++)
				{
					// The item's own area colliders stay off for the whole drag and come back only
					// after InteractedWith, so its own areas are left out of the physics queries
					// that place it.
					allPODataInChildren[m].myCollider2D.enabled = false;	
				}

				if (selectedItem.GetComponent<Interactable>().isAllowToChangeAnimation && selectedItem.GetComponent<Animator>())
				{
					// Treats the controller's first clip as the resting animation, so the Animator
					// needs a controller with at least one clip.
					selectedItem.GetComponent<Animator>().Play(selectedItem.GetComponent<Animator>().runtimeAnimatorController.animationClips[0].name);
				}
				//Reset Loop Sound
				if (selectedItem.GetComponent<Interactable>())
				{
					selectedItem.GetComponent<Interactable>().StopLoopSound();
				}

				//****************RESET LAST INTERACTION***************//
				var interactedWithObject = selectedItem.GetComponent<Interactable>().lastInteractedWithObject;
				if (interactedWithObject != null && interactedWithObject.GetComponent<Animator>())
				{
					interactedWithObject.GetComponent<Animator>().Play(interactedWithObject.GetComponent<Animator>().runtimeAnimatorController.animationClips[0].name);
					if (interactedWithObject.GetComponent<Interactable>())
					{
						interactedWithObject.GetComponent<Interactable>().isAllowToChangeAnimation = true;
					}
					//Reset Loop Sound
					if (interactedWithObject.GetComponent<PlacingObjectData>())
					{
						interactedWithObject.GetComponent<PlacingObjectData>().StopLoopSound();
					}
					selectedItem.GetComponent<Interactable>().lastInteractedWithObject = null;
				}
			}
		}
    }
	void OnTouchMoved()
	{
		if (selectedItem != null)
		{
			curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f);
			curPosition = myCamera.ScreenToWorldPoint(curScreenPoint) + offset;
			// Keeps y within screenMaxHeight of the camera centre.
			curPosition.y = Mathf.Clamp(curPosition.y, myCamera.transform.position.y - screenMaxHeight, myCamera.transform.position.y + screenMaxHeight);
			selectedItem.transform.position = curPosition;

			/*************************For Scaling**********************/
			// Reduces to y / BottomYLimit. Example: BottomYLimit -2 and y -1 give 0.5, so scale is
			// Lerp(0.4, 1, 0.5) = 0.7; Lerp clamps higher items to minScaling.
			var ratio = (TopYLimit+selectedItem.transform.position.y-TopYLimit)/BottomYLimit;
			ratio = Mathf.Lerp(minScaling, maxScaling, ratio);
			selectedItem.transform.localScale = new Vector3(ratio, ratio, ratio);
		}
	}
	void OnTouchEnded()
	{
		StartCoroutine(FinishDrag());
	}
	/// <summary>
	/// Camera and grabbing are unlocked at the end even when nothing was held.
	/// </summary>
	IEnumerator FinishDrag()
	{
		yield return new WaitForSeconds(0.05f);
		if (selectedItem != null)
		{
			Interactable _interactable = selectedItem.GetComponent<Interactable>();
			selectedItem = null;
			_interactable.EndAction();
			_interactable.InteractedWith();
			var allPODataInChildren = _interactable.GetComponentsInChildren<PlacingObjectData>(true);
			for (int m = 0; m < allPODataInChildren.Length; m++)
			{
				allPODataInChildren[m].myCollider2D.enabled = true;
			}
		}
		CameraController.stop = false;
		stop = false;
	}

	/// <summary>
	/// Same height-to-scale mapping as during a drag, applied when an item settles in the world.
	/// </summary>
	public void ChangeMyScaleAccordingToWorld(Transform objectToScale)
	{
		//*********Scaling Setting
		var ratio = (TopYLimit + objectToScale.position.y - TopYLimit) / BottomYLimit;
		ratio = Mathf.Lerp(minScaling, maxScaling, ratio);
		objectToScale.localScale = new Vector3(ratio, ratio, ratio);
	}

}
