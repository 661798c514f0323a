/*
 * Clicking the plant fades its dirt sprites over one second, moves the vegetable to this object's
 * parent at unit scale, and makes it draggable. This object is destroyed 1.1 seconds later, just
 * after the fade ends.
 */
using UnityEngine;
using DG.Tweening;

public class VegetableController : MonoBehaviour {
    public GameObject VegetableObject;
    public SpriteRenderer[] arrayOfDirt = new SpriteRenderer[2];

    void OnMouseDown() {
        PickUpVegetable();
    }

    public void PickUpVegetable() {
        hideDirt();
        VegetableObject.transform.parent = this.transform.parent;
        VegetableObject.transform.localScale = Vector3.one;
        VegetableObject.GetComponent<Interactable>().isAllowToDrag = true;
        Destroy(this.gameObject, 1.1f);
    }

    void hideDirt() {
        for(int i = 0; i < arrayOfDirt.Length; i++) {
            arrayOfDirt[i].DOColor(new Color(1f, 1f, 1f, 0f), 1f);
        }
    }
}
