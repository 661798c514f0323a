using UnityEngine;

/// <summary>
/// A character wearing one of its dresses; ClothAttacherObjects swaps dress numbers with a folded
/// cloth dropped on it.
/// </summary>
public class CharacterManager : MonoBehaviour {
    public int currentDressNumber;
    public GameObject[] arrayOfDresses = new GameObject[0];

    public void ChangeMyDressTo(int dressNumber) {
        // Only the dress with this number stays visible.
        for(int i = 0; i < arrayOfDresses.Length; i++) {
            arrayOfDresses[i].SetActive(i == dressNumber);
        }
    }
}
