/*
 * A popup that shows a message when opened and hides itself when its close button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class WarningPanel : MonoBehaviour {

    public Text text;

    public void ShowWindow(string message)
    {
        text.text = message;
        gameObject.SetActive(true);
    }

    public void CloseButton()
    {
        this.gameObject.SetActive(false);
    }
}
