using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the promo image that LoadImage downloaded when the server's status is "yes"; a tap on the
/// image opens the promo link.
/// </summary>
public class ShowImage : MonoBehaviour
{
    public RawImage promoImage;

    void Start()
    {
        promoImage.GetComponent<Button>().onClick.AddListener(() => {
            Application.OpenURL(GameManager.Instance.link);
        });
    }

    public void showimage()
    {
        if (GameManager.Instance.boolyesno == "yes")
        {
            promoImage.texture = GameManager.Instance.texture;
            promoImage.gameObject.SetActive(true);
        }
    }
}
