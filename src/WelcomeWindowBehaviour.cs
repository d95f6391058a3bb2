/*
 * Singleton welcome panel; SetUserInfo writes the given name, level and experience into its three
 * texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class WelcomeWindowBehaviour : MonoBehaviour
{
	public static WelcomeWindowBehaviour instance;
	public Text PlayerName;
	public Text PlayerLevel;
	public Text PlayerExperience;

	private void Awake()
	{
		instance = this;
	}

	public void SetUserInfo(string username, float experience, int level)
	{
		PlayerName.text = "Welcome, " + username + "!";
		PlayerLevel.text = "Level: " + level;
		PlayerExperience.text = "Experience: " + experience;
	}
}
