/*
 * Tracks the selected menu button for each kind string. `SetButton` prunes destroyed buttons,
 * deselects and drops the current entry of the clicked button's kind, then selects the clicked
 * button and records it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using MenuEnums;

public class MenuButtonHandler : MonoBehaviour
{
  public static MenuButtonHandler instance;

  public List<MenuButtonProperty> ActiveButtons = new List<MenuButtonProperty>();

  void Awake()
  {
    instance = this;
  }


  public void SetButton(MenuButton origin)
  {
    // Buttons that Unity has destroyed compare equal to null, so they are pruned before the lookup
    // by kind.
    ActiveButtons.RemoveAll(b => b.button == null);
    MenuButtonProperty exists = ActiveButtons.Find(b => b.kind == origin.kind);
    if(exists != null && exists.button != null)
    {
      // Clicking the button that is already selected deselects it here, then selects and re-adds
      // it below.
      exists.button.SetButtonUnSelected();
      ActiveButtons.Remove(exists);
    }
    else
    {
      Debug.Log("No existing buttons of the same kind found during lookup");
    }

    MenuButtonProperty newBtnProperty = new MenuButtonProperty();
    newBtnProperty.kind = origin.kind;
    newBtnProperty.button = origin;

    newBtnProperty.button.SetButtonSelected();
    ActiveButtons.Add(newBtnProperty);
  }
}

[Serializable]
public class MenuButtonProperty
{
  public string kind;
  public MenuButton button;
}
