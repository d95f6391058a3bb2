/*
 * Build runs the four prefab builders in a fixed order; Host.Start calls it before registering and
 * loading any scene. Part, Label, Popups and Button are the helpers every scene builder uses to
 * make named child objects.
 */
using UnityEngine;
using UnityEngine.UI;

// The Resources table: the prefabs, icons and sounds that the game loads by path.
public static class Prefabs
{
	public static void Build()
	{
		MatchPrefabs.Build();
		PlayerPrefabs.Build();
		VehiclePrefabs.Build();
		EffectPrefabs.Build();
	}

	public static GameObject Part(string name, Transform parent)
	{
		GameObject part = new GameObject(name);
		// Passing false keeps the part's local transform values. A null parent leaves the part at
		// the scene root.
		part.transform.SetParent(parent, false);
		return part;
	}

	public static Text Label(string name, Transform parent, string text = "")
	{
		Text label = Part(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	// The popups that both scenes show: PopupInfoMessage and IngameFeedback.
	public static void Popups(Transform parent)
	{
		Label("PopupInfoMessage", parent).gameObject.AddComponent<PopupInfoMessage>();
		GameObject feedback = Part("IngameFeedback", parent);
		feedback.AddComponent<Image>();
		feedback.AddComponent<IngameFeedback>();
		Label("IngameFeedbackText", feedback.transform);
	}

	public static MenuButton Button(ButtonAction action, Transform parent, string kind, string name = null)
	{
		// The default name is the action plus "Button", e.g. "LoginButton", so a caller must pass
		// a name when two buttons share one action.
		GameObject go = Part(name ?? action + "Button", parent);
		go.AddComponent<Image>();
		MenuButton button = go.AddComponent<MenuButton>();
		button.action = action;
		button.kind = kind;
		button.SelectedColor = Color.green;
		return button;
	}
}
