/*
 * Routes pointer events on settings widgets to the Settings singleton and picks the action from
 * the type set on each component.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public enum SettingsModifierType
{
	/// <summary>
	/// SetSensitivity components need a Slider on the same object, because its value is read on
	/// click, enter and exit.
	/// </summary>
	PrevQual,NextQual,SetSensitivity,SetStyleZQSD,SetStyleWASD
}

public class SettingsModifier : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler {
	
	public SettingsModifierType type;
	
	public void OnPointerClick(PointerEventData data)
	{
		switch(type)
		{
			case SettingsModifierType.PrevQual:
				Settings.instance.SetPreviousQualityLevel();
				break;
			case SettingsModifierType.NextQual:
				Settings.instance.SetNextQualityLevel();
				break;
			case SettingsModifierType.SetSensitivity:
				Settings.instance.UpdateSensitivity(GetComponent<Slider>().value);
				break;
			case SettingsModifierType.SetStyleWASD:
				Settings.instance.UpdateKeyboardStyle(KeyboardStyle.wasd);
				break;
			case SettingsModifierType.SetStyleZQSD:
				Settings.instance.UpdateKeyboardStyle(KeyboardStyle.zqsd);
				break;
		}
	}

	/// <summary>
	/// Exit and enter also save the slider's value, so it is stored when the pointer leaves or
	/// comes back, not only on click.
	/// </summary>
	public void OnPointerExit(PointerEventData data)
	{
		switch(type)
		{
		case SettingsModifierType.SetSensitivity:
			Settings.instance.UpdateSensitivity(GetComponent<Slider>().value);
			break;
		}
	}

	public void OnPointerEnter(PointerEventData data)
	{
		switch(type)
		{
		case SettingsModifierType.SetSensitivity:
			Settings.instance.UpdateSensitivity(GetComponent<Slider>().value);
			break;
		}
	}
}
