/*
 * Moves an object toward random points inside the bounds of MainScript's background sprite, and
 * picks a new point once it is within 0.1 units of the current one.
 */
using UnityEngine;

public class ObjectRandomFlyingScript : MonoBehaviour {
    public AnimationCurve objectMovementCurve;
    public float speed;
    private Vector3 randomPoint;

    private float X_Limit, Y_Limit; //Totals the Bounds of X and Y to i.e minusSign * X_Limit to PositiveSign * X_Limit
    private float _animationTimePosition;

    void Start() {
        X_Limit = (MainScript.instance.bgTransform.GetComponent<SpriteRenderer>().bounds.size.x / 2f);
        Y_Limit = (MainScript.instance.bgTransform.GetComponent<SpriteRenderer>().bounds.size.y / 2f);

        randomPoint.x = Random.Range(MainScript.instance.bgTransform.position.x - X_Limit, MainScript.instance.bgTransform.position.x + X_Limit);
        randomPoint.y = Random.Range(MainScript.instance.bgTransform.position.y - Y_Limit, MainScript.instance.bgTransform.position.y + Y_Limit);
    }

    void Update() {
        _animationTimePosition += Time.deltaTime;
        // The lerp factor is the curve value at the total time since Start, which is not reset
        // between targets. Once the curve reaches 1, Lerp clamps and the object jumps to each new
        // target in a single frame.
        this.transform.position = Vector3.Lerp(this.transform.position, randomPoint, objectMovementCurve.Evaluate(_animationTimePosition));

        if(Vector3.Distance(this.transform.position, randomPoint) <= 0.1f) {
            randomPoint.x = Random.Range(MainScript.instance.bgTransform.position.x - X_Limit, MainScript.instance.bgTransform.position.x + X_Limit);
            randomPoint.y = Random.Range(MainScript.instance.bgTransform.position.y - Y_Limit, MainScript.instance.bgTransform.position.y + Y_Limit);
        }
    }
}
