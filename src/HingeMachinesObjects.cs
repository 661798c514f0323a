/*
 * Lets the player drag an IK target by grabbing this object's collider. The grab offset is kept so
 * the target does not jump to the pointer, and CameraController.stop stays set for the length of
 * the drag. When focusPoint is set, the object also turns smoothly toward it on each drag frame.
 */
using UnityEngine;

public class HingeMachinesObjects : MonoBehaviour {
    Vector3 curScreenPoint;
    Vector3 curPosition;
    public Transform IK_CCD;
    public Transform focusPoint;
    Vector3 offset = Vector3.zero;

    void OnMouseDown() {
        CameraController.stop = true;
        offset = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0)) - IK_CCD.position;
    }

    void OnMouseDrag() {
        curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
        curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) - offset;
        IK_CCD.position = (curPosition);

        if(focusPoint != null) {
            Vector3 myDirection = (focusPoint.position - this.transform.position);
            float objAngle = Mathf.Atan2(myDirection.y, myDirection.x) * Mathf.Rad2Deg;
            Quaternion objRotation = Quaternion.AngleAxis(objAngle, Vector3.forward);
            this.transform.rotation = Quaternion.Slerp(this.transform.rotation, objRotation, Time.deltaTime * 10f);
        }
    }

    void OnMouseUp() {
        CameraController.stop = false;
    }
}
