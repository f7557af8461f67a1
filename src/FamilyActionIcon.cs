/*
 * Shows the sprite for a family action on the Image of the same object, and hides the image for
 * None.
 */
using UnityEngine;
using UnityEngine.UI;

public class FamilyActionIcon : MonoBehaviour
{
    public Sprite foodSprite;
    public Sprite buildSprite;
    public Sprite evangelizeSprite;
    private Image image;

    private void Awake()
    {
        image = GetComponent<Image>();
    }

    public void UpdateSprite(FamilyAction action)
    {
        switch (action)
        {
            case FamilyAction.Forage:
                image.sprite = foodSprite;
                image.enabled = true;
                break;
            case FamilyAction.Build:
                image.sprite = buildSprite;
                image.enabled = true;
                break;
            case FamilyAction.Evangelize:
                image.sprite = evangelizeSprite;
                image.enabled = true;
                break;
            case FamilyAction.None:
                image.enabled = false;
                break;
        }
        // Sizes the image to its sprite's pixel size; for None this uses whichever sprite was set
        // before.
        image.SetNativeSize();
    }
}
