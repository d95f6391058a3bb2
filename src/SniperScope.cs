/*
 * While the sibling WeaponScript reports aimed, draws a scope overlay and deactivates the listed
 * objects, otherwise reactivates them. The check runs on every OnGUI call, so the objects follow
 * aim state without separate events.
 */
using UnityEngine;

[AddComponentMenu("FPS system/Weapon System/SniperScope")]
public class SniperScope : MonoBehaviour {

    public Texture2D scopeTexture;
    public GameObject[] objectsToDeactivate;

    private WeaponScript weapScript;

    void Awake()
    {
        weapScript = gameObject.GetComponent<WeaponScript>();
    }

    void OnGUI () {
	
	
	if (weapScript.aimed )
	{
        // The overlay is 1.8 times the screen height wide, centred horizontally and starting at y
        // 0; at 1080 high it is 1944 wide.
        GUI.DrawTexture(new Rect(Screen.width / 2 - Screen.height * 1.8f / 2, (Screen.height / 2) - (Screen.height / 2), Screen.height * 1.8f, Screen.height), scopeTexture);

        for (int i = 0; i < objectsToDeactivate.Length; i++)
        {
            objectsToDeactivate[i].SetActive(false);
        }

	}
    else
        {
            for (int i = 0; i < objectsToDeactivate.Length; i++)
            {
                objectsToDeactivate[i].SetActive(true);
            }
        }
	
	}
}
