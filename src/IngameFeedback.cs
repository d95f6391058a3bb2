/*
 * Shows a timed message through this object's Image and child Text; ShowFeedback stores the text
 * and a countdown, and Update shows it each frame until the countdown runs out.
 */
using UnityEngine;
using UnityEngine.UI;

public class IngameFeedback : MonoBehaviour
{
    public static IngameFeedback instance;

    float timer;
    string msg;
    public bool IsOpened;

    void Awake()
    {
        instance = this;
    }
    void Update()
    {
        timer -= Time.deltaTime;
        // At zero, the Image and Text are hidden and IsOpened is cleared; for example, duration 2
        // hides them about two seconds later.
        if (timer <= 0)
        {
            GetComponent<Image>().enabled = false;
            GetComponentInChildren<Text>().enabled = false;
            timer = 0;
            IsOpened = false;
        }
        else
        {
            GetComponent<Image>().enabled = true;
            GetComponentInChildren<Text>().enabled = true;
            GetComponentInChildren<Text>().text = msg;
        }
    }
    public void ShowFeedback(string msg,float duration)
    {
        this.msg = msg;
        this.timer = duration;
        IsOpened = true;
    }
    public void CloseFeedback()
    {
        // The next Update then hides the display and clears IsOpened.
        timer = 0;
    }
}
