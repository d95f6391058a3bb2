/*
 * Holds one scoreboard row's text and image fields and resets its scale to one every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScorePlayerSlot : MonoBehaviour {

	public Text Playername;
	public Text Kills;
	public Text Deaths;
	public Text Ping;
	public Image RankSprite;

	private void LateUpdate()
	{
		transform.localScale = new Vector3(1f,1f,1f);
	}
}
