/*
 * Holds the login and registration panels and their input fields as one scene instance, driven by
 * Authentication and MenuButton. SetScreen swaps the panels, and Authentication writes status text
 * into Feedback.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
public class LoginInterface : MonoBehaviour {
    public static LoginInterface instance;
    public Text Feedback;
    public GameObject Main;
    public GameObject Register;
    public InputField Username;
    public InputField Password;
    public InputField RegisterUsername;
    public InputField RegisterPassword;
    public InputField RegisterPasswordConfirm;
    private void Awake()
    {
        // Assigned in Awake so it is ready before Authentication.Start runs, since that method
        // uses it immediately.
        instance = this;
    }
    private void Start()
    {
        // Prefills the username that a previous successful login saved.
        if (!String.IsNullOrEmpty(PlayerPrefs.GetString("username")))
        {
            Username.text = PlayerPrefs.GetString("username");
        }
    }
    public void SetScreen(int screen)
    {
        // -1 hides both panels, 0 shows login and 1 shows registration. Any other value changes
        // nothing.
        switch(screen)
        {
            case -1:
                Main.SetActive(false);
                Register.SetActive(false);
                break;
            case 0:
                Feedback.color = Color.white;
                Feedback.text = "Please Login or Create a New Account";
                Main.SetActive(true);
                Register.SetActive(false);
                break;
            case 1:
                Feedback.text = "Fill all the fields to create your account";
                Main.SetActive(false);
                Register.SetActive(true);
                break;
        }
    }
}
