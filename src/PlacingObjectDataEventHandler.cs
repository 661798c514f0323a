using UnityEngine;

/// <summary>
/// Has no fields or behaviour.
/// </summary>
public class PlacingObjectDataEventHandler : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
