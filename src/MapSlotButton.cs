/*
 * Clicking the slot stores its `MapId` as `ConnectMenu`'s selected map.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MapSlotButton : MonoBehaviour, IPointerClickHandler
{
  public int MapId;

  public void OnPointerClick(PointerEventData data)
  {
    ConnectMenu.instance.selectedMap = MapId;
  }
}
