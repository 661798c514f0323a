using UnityEngine;

/// <summary>
/// Pans the main camera along x with a drag on empty ground, keeping the view inside MainScript's
/// background. While an item, locker, dispenser or switcher is held, stop keeps it still.
/// </summary>
public class CameraController : MonoBehaviour
{
	public static bool stop;

	Camera myCamera;
	Vector3 touchedPoint;

	void OnEnable () {
		MainScript.OnMouseDown += OnTouchBegin;
		MainScript.OnMouseMoved += OnTouchMoved;
	}
	void OnDisable () {
		MainScript.OnMouseDown -= OnTouchBegin;
		MainScript.OnMouseMoved -= OnTouchMoved;
	}
	void Start()
	{
		myCamera = Camera.main;
	}
	void OnTouchBegin(Vector3 mosPos)
	{
		touchedPoint = myCamera.ScreenToWorldPoint(mosPos);
	}
	void OnTouchMoved()
	{
		if (stop)
		{
			return;
		}
		// The world point first touched stays under the finger.
		Vector3 fingerPoint = myCamera.ScreenToWorldPoint(Input.mousePosition);
		Vector3 cameraPosition = myCamera.transform.position;
		cameraPosition.x += touchedPoint.x - fingerPoint.x;
		// The view's half width keeps both edges of the view on the background.
		Bounds background = GetComponent<MainScript>().bgTransform.GetComponent<SpriteRenderer>().bounds;
		float halfWidth = myCamera.orthographicSize * myCamera.aspect;
		cameraPosition.x = Mathf.Clamp(cameraPosition.x, background.min.x + halfWidth, background.max.x - halfWidth);
		myCamera.transform.position = cameraPosition;
	}
}
