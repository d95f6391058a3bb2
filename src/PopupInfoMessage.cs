/*
 * Shows a coloured message for half a second: `ShowMessage` resets the timer, and `Update` clears
 * the text once it runs out.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupInfoMessage : MonoBehaviour
{
  public static PopupInfoMessage instance;

	// Use this for initialization
	void Awake ()
  {
    instance = this;
  }

  private float timer;

  void Update()
  {
    // The timer keeps falling after it expires, so the text is cleared every frame until the next
    // message arrives.
    timer -= Time.deltaTime;
    if(timer <= 0)
    {
      GetComponent<Text>().text = string.Empty;
    }
  }

  public void ShowMessage(string msg, Color color)
  {
    timer = 0.5f;
    GetComponent<Text>().text = msg;
    GetComponent<Text>().color = color;
  }
}
