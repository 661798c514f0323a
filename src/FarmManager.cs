/*
 * Grows a plant when a seed is placed on one of this object's land points. The PlacingObjectData
 * event supplies the point, whose first child is the seed, and the seed's name picks the plant
 * prefab index. The seed is reset and the plant is created at the point's origin. The plant's
 * sorting orders are derived from its height, so while its height stays below maxHeightFromCenter,
 * a lower plant gets a higher order.
 */
using UnityEngine;
using UnityEngine.UI;
using Anima2D;

public class FarmManager : MonoBehaviour {
    public Transform[] arrayOfPoints; //Array of Total Points of Land
    private int length;
    public GameObject[] arrayOfPlantsPrefabs = new GameObject[0]; // Array of Total Plants

    void OnEnable() {
        this.GetComponent<PlacingObjectData>().OnObjectPlaced += this.ObjectPlacedTo;
    }

    void OnDisable() {
        this.GetComponent<PlacingObjectData>().OnObjectPlaced -= this.ObjectPlacedTo;
    }

    void Start() {
        // arrayOfPoints is rebuilt from the direct children, replacing any array set in the
        // Inspector.
        length = this.transform.childCount;
        arrayOfPoints = new Transform[length];

        for(int i = 0; i < length; i++) {
            arrayOfPoints[i] = this.transform.GetChild(i);
        }
    }

    void ObjectPlacedTo(Transform parent) {
        int index = 0;
        // An unmatched name keeps index 0 and grows the first prefab.
        switch(parent.GetChild(0).name) {
            case "CabbageSeed":
                index = 0;
                break;
            case "CarrotSeed":
                index = 1;
                break;
            case "CornSeed":
                index = 2;
                break;
            case "WheatSeed":
                index = 3;
                break;
            default:
                break;
        }

        //First Reset the Position of Object
        parent.GetChild(0).GetComponent<Interactable>().ResetMe();

        //Now Play THe Animation of Growing Wheat, Corn etc...
        GameObject temp = Instantiate(arrayOfPlantsPrefabs[index], parent);
        this.ChangeMySortingOrder(temp);
        temp.transform.localPosition = Vector3.zero;
        temp.SetActive(true);
    }

    void ChangeMySortingOrder(GameObject temp) {
        float yAxis = temp.transform.position.y;
        // Example: with maxHeightFromCenter 5 and y 1.234, newPosOrder is 123, then |500 - 123| =
        // 377. Each renderer keeps its offset from the first renderer found, so a renderer at
        // order 3 when the first is at 1 ends at 379.
        int newPosOrder = (int)((yAxis) * 100f);
        newPosOrder = Mathf.Abs((int)((MainScript.maxHeightFromCenter) * 100f) - newPosOrder);

        SpriteRenderer[] arrayOfSprites = temp.GetComponentsInChildren<SpriteRenderer>(true);
        SpriteMeshInstance[] arrayOfMeshInstances = temp.GetComponentsInChildren<SpriteMeshInstance>(true);

        if(arrayOfSprites.Length != 0) {
            int firstObjectsSortingOrder = arrayOfSprites[0].sortingOrder;
            foreach(SpriteRenderer temps in arrayOfSprites) {
                temps.sortingLayerName = "Default";
                int prevSortingOrder = temps.sortingOrder - firstObjectsSortingOrder;
                temps.sortingOrder = prevSortingOrder + newPosOrder;
            }
        }

        if(arrayOfMeshInstances.Length != 0) {
            int firstObjectsSortingOrder = arrayOfMeshInstances[0].sortingOrder;
            foreach(SpriteMeshInstance temps in arrayOfMeshInstances) {
                temps.sortingLayerName = "Default";
                int prevSortingOrder = temps.sortingOrder - firstObjectsSortingOrder;
                temps.sortingOrder = prevSortingOrder + newPosOrder;
            }
        }
    }
}
