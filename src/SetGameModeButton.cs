/*
 * On click, copies ModeToSet, which defaults to "TDM", into the connect menu's gameMode field.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SetGameModeButton : MonoBehaviour, IPointerClickHandler {

	public string ModeToSet = "TDM";

	public void OnPointerClick(PointerEventData data)
	{
		ConnectMenu.instance.gameMode = ModeToSet;
	}

}
