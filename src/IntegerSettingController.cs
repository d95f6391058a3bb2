/*
 * Steps an index through one of two option lists on `ConnectMenu`, round duration or player count,
 * chosen by `type`. `Next` and `Previous` keep the index inside the list bounds, then `Feed` shows
 * the option at that index.
 */
using UnityEngine;
using UnityEngine.UI;

public class IntegerSettingController : MonoBehaviour
{
  public SettingType type;
  public Text text;

  public void Next()
  {
    if(type == SettingType.TimeOfGame)
    {
      // With 4 `timeOptions` the index stops at 3. `Next` at 3 changes nothing but still refreshes
      // the text.
      if(ConnectMenu.instance.roundDuration + 1 <= ConnectMenu.instance.timeOptions.Count - 1)
        ConnectMenu.instance.roundDuration += 1;
    }
    else
    {
      // Every type other than `TimeOfGame` steps the player-count list.
      if(ConnectMenu.instance.maxPlayers + 1 <= ConnectMenu.instance.maxPlayersOptions.Count - 1)
        ConnectMenu.instance.maxPlayers += 1;
    }
    Feed();
  }

  public void Previous()
  {
    if(type == SettingType.TimeOfGame)
    {
      if(ConnectMenu.instance.roundDuration - 1 >= 0)
        ConnectMenu.instance.roundDuration -= 1;
    }
    else
    {
      if(ConnectMenu.instance.maxPlayers - 1 >= 0)
        ConnectMenu.instance.maxPlayers -= 1;
    }
    Feed();
  }

  public void Feed()
  {
    if(type == SettingType.TimeOfGame)
    {
      text.text = ConnectMenu.instance.timeOptions[ConnectMenu.instance.roundDuration].ToString();
    }
    else
    {
      text.text = ConnectMenu.instance.maxPlayersOptions[ConnectMenu.instance.maxPlayers].ToString();
    }
  }

}
