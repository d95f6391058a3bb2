/*
 * Builds the player's weapons from the loadout chosen in ConnectMenu, keeps one active at a time,
 * and switches by number keys, scroll wheel or M and N through a timed holster-and-draw coroutine.
 * index is the selected slot, canSwitch blocks input while a switch runs, and the active weapon is
 * registered with VehicleDetector so it can be hidden in vehicles. OnGUI also shows timed notices
 * driven by two public counters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


[RequireComponent (typeof (AudioSource))]
public class WeaponManager : MonoBehaviour {

    [HideInInspector]
    public WeaponScript SelectedWeapon;
   
    /// <summary>
    /// Slot of the selected weapon in allWeapons; it must be valid for the loadout when Awake runs,
    /// since the first weapon is taken from it.
    /// </summary>
    public int index;
    public AudioClip takeInAudio;

    public List<WeaponScript> allWeapons;

    /// <summary>
    /// While positive, OnGUI shows a notice and lowers these by 0.1 per call.
    /// </summary>
    public float shownowepinroom;
    public float shownowepinroom2;

    public float SwitchTime = 0.5f;
    public int changewep = -1;

    private GameObject defaultPrimaryWeap;
    private GameObject defaultSecondaryWeap;

    private int SuperWeapons;

    public int index2;


    void Awake()
    {


        // Destroy takes effect later in the frame, so the child loops below still see the old
        // children alongside the new ones.
        allWeapons.Clear();

        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);

        }


        // Each loadout entry is spawned at the manager's position plus its offset and parented
        // here, so allWeapons follows loadout order and key 1 picks the first.
        foreach (Weapon weapon in ConnectMenu.instance.Loadout)
        {

            GameObject wpn = GameObject.Instantiate(weapon.Prefab, transform.position + weapon.OffsetFromCamera, Quaternion.identity);

            wpn.transform.SetParent(transform);

            allWeapons.Add(wpn.GetComponent<WeaponScript>());

        }


        // SuperWeapons is 1 only when the page URL contains the given text.
        if (Application.absoluteURL.IndexOf("portal.example") > -1)
        {
            SuperWeapons = 1;
        }
        else
        {
            SuperWeapons = 0;
        }

        // Children are briefly activated because GetComponentsInChildren skips inactive objects by
        // default, then deactivated so only the first weapon shows.
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(true);

        }
        availableWeapons = gameObject.GetComponentsInChildren<WeaponScript>();

        for (int i = 0; i < transform.childCount; i++)
        {

            transform.GetChild(i).gameObject.SetActive(false);

        }

        for (int i = 0; i < allWeapons.Count; i++)
        {
            allWeapons[i].gameObject.SetActive(false);

        }


        // An empty loadout or out-of-range index throws here, leaving Initialized false and Update
        // idle.
        TakeFirstWeapon(allWeapons[index].gameObject);

        Initialized = true;




    }

    [HideInInspector]
    public WeaponScript[] availableWeapons;

    /// <summary>
    /// False while SwitchWeapons runs, so no input can start a second switch.
    /// </summary>
    bool canSwitch;

    bool Initialized;

    void Update()
    {
        if (Time.timeScale < 0.01f)
        { return; }

        if (!Initialized)
        { return; }


        if (VehicleDetector.instance.mode == CameraMode.VehicleChase)
        {
            return;
        }

        // An out-of-range index is swallowed, leaving SelectedWeapon unchanged.
        try
        {
            SelectedWeapon = allWeapons[index];
        }
        catch
        {
        }

        // With one weapon or none, or inside a vehicle, switching input is ignored.
        if (allWeapons.Count <= 1 || VehicleDetector.instance.CurrentVehicle != null)
        { return; }

        // Key 1 maps to slot 0. index is updated even when the slot is null, in which case no
        // switch animation runs.
        for (int i = 0; i < allWeapons.Count; i++)
        {
            if (Input.GetKeyDown((i + 1).ToString()) && canSwitch)
            {
                if (index != i)
                {
                    if (allWeapons[i] != null)
                    {
                        StartCoroutine(SwitchWeapons(allWeapons[index].gameObject, allWeapons[i].gameObject));
                    }

                    index = i;

                }
            }

        }
        try
        {

            // M and N are read with GetKey, so holding one steps one slot per finished switch.
            // Past either end the list indexer throws and the empty catch discards it, leaving
            // index as it was. StartCoroutine runs SwitchWeapons up to its first yield at once, so
            // canSwitch is already false for the scroll-down check.
            if (canSwitch && (CFInput.GetAxis("Mouse ScrollWheel") > 0 || CFInput.GetKey(KeyCode.M)))
            {

                int nextIndex = index + 1;

                if (allWeapons[nextIndex] != null)
                {
                    if (allWeapons[nextIndex] != null)
                    {
                        StartCoroutine(SwitchWeapons(allWeapons[index].gameObject, allWeapons[nextIndex].gameObject));
                    }

                    index = nextIndex;

                }
                else
                {
                    nextIndex = index;
                }

            }

            if (canSwitch && (CFInput.GetAxis("Mouse ScrollWheel") < 0 || CFInput.GetKey(KeyCode.N)))
            {

                int nextIndex = index - 1;

                if (allWeapons[nextIndex] != null)
                {
                    if (allWeapons[nextIndex] != null)
                    {
                        StartCoroutine(SwitchWeapons(allWeapons[index].gameObject, allWeapons[nextIndex].gameObject));
                    }

                    index = nextIndex;

                }
                else
                {
                    nextIndex = index;
                }
            }
        }
        catch
        {
        }

    }


    /// <summary>
    /// Used for the initial weapon: no holster step or delay, and it enables switching.
    /// </summary>
    public void TakeFirstWeapon(GameObject nextWeapon)
    {
        GetComponent<AudioSource>().clip = takeInAudio;
        GetComponent<AudioSource>().Play();

        nextWeapon.SetActive(true);
        nextWeapon.SendMessage("selectWeapon");
        canSwitch = true;

        VehicleDetector.instance.ObjectsToDisableWhenUsingVehicle.Add(nextWeapon);
    }

    /// <summary>
    /// Holsters only if the current weapon is active, waits SwitchTime, then swaps active objects
    /// and replaces the current weapon in VehicleDetector's hide list; canSwitch stays false for
    /// the whole wait.
    /// </summary>
    public IEnumerator SwitchWeapons(GameObject currentWeapon, GameObject nextWeapon)
    {

        canSwitch = false;

        if (currentWeapon.activeSelf)
        {
            currentWeapon.SendMessage("deselectWeapon");
        }


        yield return new WaitForSeconds(SwitchTime);
        GetComponent<AudioSource>().clip = takeInAudio;
        GetComponent<AudioSource>().Play();

        currentWeapon.SetActive(false);

        nextWeapon.SetActive(true);
        nextWeapon.SendMessage("selectWeapon");
        canSwitch = true;

        VehicleDetector.instance.ObjectsToDisableWhenUsingVehicle.Remove(currentWeapon);
        VehicleDetector.instance.ObjectsToDisableWhenUsingVehicle.Add(nextWeapon);
    }

    /// <summary>
    /// Deactivates without sending deselectWeapon and without changing index or canSwitch.
    /// </summary>
    public void HideAllWeapons()
    {

        foreach (var weapon in allWeapons)
        {
            weapon.gameObject.SetActive(false);
        }
    }

    void OnGUI()
    {

        // The counters drop per OnGUI call, which can run several times per frame, so a value of 3
        // lasts about 30 calls rather than fixed seconds. Each box spans the full width from x 0,
        // and the font size is reset to 12 afterwards because GUI.skin is global.
        if (shownowepinroom2 > 0)
        {
            shownowepinroom2 -= 0.1f;

            GUI.color = Color.green;
            GUI.skin.box.fontSize = 35;
            GUI.Box(new Rect(Screen.width / 2 - Screen.width / 1f / 2, 140, Screen.width / 1f, 50), "This Weapon Is Available Only At FULL Game !!!");
                    
            GUI.skin.box.fontSize = 12;

        }
        if (shownowepinroom > 0)
        {
            shownowepinroom -= 0.1f;
            GUI.color = Color.yellow;
            GUI.skin.box.fontSize = 38;
            GUI.Box(new Rect(Screen.width/2 - Screen.width/1f/2, 150, Screen.width/1f, 50), "This Weapon Is Disabled In This Room !!!");
                GUI.skin.box.fontSize = 12;

        }

    }





}
