/*
 * Draws a line through the listed transforms by copying their world positions into a LineRenderer
 * every frame. The point count is fixed at Start, so later changes to the array length are
 * ignored.
 */
using UnityEngine;

public class ThreadRenderer : MonoBehaviour {

    public Transform[] arrayOfThreadPoints;

    LineRenderer myThreadRenderer;
    int length;
	// Use this for initialization
	void Start () {
        myThreadRenderer = GetComponent<LineRenderer>();

        length = arrayOfThreadPoints.Length;

        myThreadRenderer.SetVertexCount (length);
	}
	
	// Update is called once per frame
	void Update () {
        for (int i = 0; i < length; i++)
        {
            myThreadRenderer.SetPosition(i, arrayOfThreadPoints[i].position);
        }
	}
}
