/*
 * Loads the saved sensitivity, keyboard style and quality level from PlayerPrefs at start, shows
 * them in the lobby or in-game interface chosen by IsInGame, and saves each later change. Awake
 * sets the static instance so other scripts can reach it, and Start, which runs after Awake, calls
 * OnStart. Sensitivity stays within 0.1 to 10, both when loaded and when updated.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour {
	
	public static Settings instance;
	public float Sensitivity = 1.5f;
	public float OriginalSensitivity;
	public bool IsInGame;
	public KeyboardStyle style;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		OnStart();
	}

	public void OnStart()
	{
		// A missing key reads as 0, so the style defaults to the KeyboardStyle value numbered 0.
		style = (KeyboardStyle)PlayerPrefs.GetInt("style");
		// GetFloat returns 0 for a missing key, and a stored 0 cannot occur after clamping, so 0
		// means the value was never saved and the code falls back to 1.5.
		if(PlayerPrefs.GetFloat("sensitivity") != 0)
		{
			Sensitivity = Mathf.Clamp(PlayerPrefs.GetFloat("sensitivity"),0.1f,10f);
			OriginalSensitivity = Sensitivity;

			if(!IsInGame)
			{
				if(LobbyInterface.instance != null)
					LobbyInterface.instance.Sensitivity.value = Sensitivity;
			}
			else
			{
				IngameInterface.instance.Sensitivity.value = Sensitivity;
			}
		}
		else
		{
			Sensitivity = 1.5f;
			OriginalSensitivity = 1.5f;

			if(!IsInGame)
			{
				if(LobbyInterface.instance != null)
					LobbyInterface.instance.Sensitivity.value = Sensitivity;
			}
			else
			{
				IngameInterface.instance.Sensitivity.value = Sensitivity;
			}
		}

		// A missing key reads as -1, so only a level never saved
		// resets to level 3 on next start.
		if(PlayerPrefs.GetInt("quality", -1) != -1)
		{
			QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("quality"));
			ApplyFeedback();
		}
		else
		{
			QualitySettings.SetQualityLevel(3);
			ApplyFeedback();
		}
	}

	/// <summary>
	/// Puts the name of the current quality level, taken from QualitySettings.names, into the label
	/// of the active interface.
	/// </summary>
	public void ApplyFeedback()
	{
		if(!IsInGame)
		{
			if(LobbyInterface.instance != null)
				LobbyInterface.instance.QualityLevel.text = QualitySettings.names[QualitySettings.GetQualityLevel()];
		}
		else
		{
			IngameInterface.instance.QualityLevel.text = QualitySettings.names[QualitySettings.GetQualityLevel()];
		}
	}
	
	public void SetNextQualityLevel()
	{
		QualitySettings.IncreaseLevel();
		if(!IsInGame)
			LobbyInterface.instance.QualityLevel.text = QualitySettings.names[QualitySettings.GetQualityLevel()];
		else
			IngameInterface.instance.QualityLevel.text = QualitySettings.names[QualitySettings.GetQualityLevel()];
		
		PlayerPrefs.SetInt("quality",QualitySettings.GetQualityLevel());
	}
	
	public void SetPreviousQualityLevel()
	{
		QualitySettings.DecreaseLevel();
		if(!IsInGame)
			LobbyInterface.instance.QualityLevel.text = QualitySettings.names[QualitySettings.GetQualityLevel()];
		else
			IngameInterface.instance.QualityLevel.text = QualitySettings.names[QualitySettings.GetQualityLevel()];
		
		PlayerPrefs.SetInt("quality",QualitySettings.GetQualityLevel());
	}

	public void UpdateSensitivity(float sens)
	{
		// For example, a slider value of 12 is stored as 10.
		Sensitivity = Mathf.Clamp(sens,0.1f,10f);
		OriginalSensitivity = Sensitivity;
		PlayerPrefs.SetFloat("sensitivity",Sensitivity);
	}

	public void UpdateKeyboardStyle(KeyboardStyle s)
	{
		style = s;
		PlayerPrefs.SetInt("style",(int)style);
	}
}
