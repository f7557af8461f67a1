/*
 * Shows one town stat as the fill level of an image.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatBar : MonoBehaviour {

    [SerializeField]
    Image bar;

    [SerializeField]
    Image icon;

    [SerializeField]
    Text statName;


    public void UpdateBar(int amount)
    {
        // Maps a stat on a 0 to 100 scale to a fill fraction: 45 becomes 0.45, and Unity clamps
        // the result to the range 0 to 1.
        bar.fillAmount = (float)amount / 100;
    }
}
