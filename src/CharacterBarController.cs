using UnityEngine;

/// <summary>
/// Holds the character panel; the saver closes it before a scene is left.
/// </summary>
public class CharacterBarController : MonoBehaviour {
    public static CharacterBarController instance;

    public GameObject characterPanel;

    void Awake() {
        instance = this;
    }

    public void ClosePanel() {
        characterPanel.SetActive(false);
    }
}
