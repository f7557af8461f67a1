/*
 * Shows the game-over window with the given defeat message.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverPanel : MonoBehaviour {

	public Text text;
	public void ShowWindow(string defeatMessage)
	{
		text.text = defeatMessage;
		gameObject.SetActive(true);
	}
}
