using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sacrifice screen: shows each candidate on one of its buttons, in order.
/// </summary>
public class SacrificePanel : MonoBehaviour {

	[SerializeField] private List<SacrificeButton> sacrificeButtons = new List<SacrificeButton>();

	public void SetupSacrifices(List<SacrificeData> sacrificeDataList)
	{
		for(int i = 0; i < sacrificeButtons.Count && i < sacrificeDataList.Count; ++i)
		{
			sacrificeButtons[i].UpdateButton(sacrificeDataList[i]);
		}
	}
}
