/*
 * Switches a spotlight on and off with the G key and plays a click sound on each toggle; the
 * inspector's turnOn value sets the starting state and afterwards tracks the current one.
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public class Flashlight : MonoBehaviour {

    public bool turnOn;
    public Light flashLight;
    public AudioClip OnOffAudio;

    void Start()
    {
        if(turnOn)
        {
            flashLight.enabled = true ;
        }
        else
        {
            flashLight.enabled = false;
        }
    }

    void Update()
    {
        if (CFInput.GetKeyDown(KeyCode.G))
        {
            turnOn = !turnOn;
            flashLightOnOff();
        }
    }

    /// <summary>
    /// Expects turnOn to have been flipped already; it applies the new value and plays the same
    /// clip whichever way the light goes.
    /// </summary>
    private void flashLightOnOff()
    {
        GetComponent<AudioSource>().clip = OnOffAudio;
        GetComponent<AudioSource>().Play();

        if(turnOn)
        {
            flashLight.enabled = true ;
        }
        else
        {
            flashLight.enabled = false;
        }
    }
}
