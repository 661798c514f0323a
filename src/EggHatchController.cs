using UnityEngine;

public class EggHatchController : MonoBehaviour
{
    public GameObject ChickObject;
    Animator myAnimator;
    // Start is called before the first frame update
    void Start()
    {
        myAnimator = GetComponent<Animator>();
    }

    public void AfterEggHatch()
    {
        myAnimator.enabled = false;
        // Reparent first, otherwise Destroy would remove the chick along with the egg.
        ChickObject.transform.parent = transform.parent;
        Destroy(gameObject);
    }
}
