/*
 * Drives a Photon-networked helicopter. Update sends the owning client through Local, which
 * handles weapon selection, firing, ammo cooldown, parking and idle destruction. Every other
 * client runs Remote, which eases the body toward the state OnPhotonSerializeView receives and
 * replays non-networked shots. EnterVehicle hands the camera, ammo display, crosshair and cursor
 * to the helicopter through the shared VehicleDetector, AmmoDisplay, IngameInterface and
 * GameResources singletons. ExitVehicle or ForceExitVehicle hand them back and place the player
 * beside it. Ammo and cooldown live in the VehicleWeaponSet objects, so they persist across weapon
 * switches.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class HelicopterBehaviour : Photon.MonoBehaviour
{
    Rigidbody r;
    HelicopterController controller;
    [HideInInspector]
    public VehicleSpawn origin;
    public bool IsBeingDriven;
    public float ShootingCooldown = 1;
    /// <summary>
    /// timer accumulates time toward the current weapon's FireRate; EnterTimer counts time since
    /// EnterVehicle so that an E press in the first 0.5 s does not exit.
    /// </summary>
    float timer, EnterTimer;
    public Transform[] ShootingPoints;

    public VehicleWeaponSet CurWeapon;
    public List<VehicleWeaponSet> Weapons = new List<VehicleWeaponSet>();
    public GameObject PlayerInside;
    float CreationTime;

    public AudioClip[] HitClips;
    public string teamName;
    public VehicleKind kind;

    public float CameraForwardOffset;
    public float CameraHorizontalOffset;
    public float CameraVerticalOffset;

    public float AltCameraForwardOffset;
    public float AltCameraHorizontalOffset;
    public float AltCameraVerticalOffset;

    /// <summary>
    /// Counts unmanned seconds once the helicopter has been entered; only EnterVehicle resets it,
    /// so it measures time since the latest stint ended.
    /// </summary>
    float timeWithoutPlayerInside;
    bool PlayerEnteredAtLeastOneTime;

    bool IsShooting;
    /// <summary>
    /// Index into Weapons; sent to other clients, which rebuild CurWeapon from it in every Remote
    /// frame.
    /// </summary>
    int CurrentWeapon;
    /// <summary>
    /// World point the owner last aimed at; it keeps its old value when the aim ray hits nothing,
    /// and every client uses it to orient projectiles.
    /// </summary>
    Vector3 lastMousePos;

    public Renderer ModelRenderer;

    public AudioClip ReloadClip;

    public Transform CameraReference;

    public Sprite CrossHair;

    void Awake()
    {
        r = GetComponent<Rigidbody>();
        controller = GetComponent<HelicopterController>();
    }

    /// <summary>
    /// Editor preview of the chase camera: CameraForwardOffset behind, CameraHorizontalOffset to
    /// the left and CameraVerticalOffset up in world space, with a 15-unit line showing the view
    /// direction; the same offsets go to VehicleDetector in EnterVehicle.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireSphere(transform.position - transform.forward * CameraForwardOffset - transform.right * CameraHorizontalOffset + Vector3.up * CameraVerticalOffset, 1);
        Gizmos.DrawLine(transform.position - transform.forward * CameraForwardOffset - transform.right * CameraHorizontalOffset + Vector3.up * CameraVerticalOffset, 
            (transform.position - transform.forward * CameraForwardOffset - transform.right * CameraHorizontalOffset + Vector3.up * CameraVerticalOffset) + (transform.forward * 15f));
    }

    void Start()
    {
        // Requires at least one entry in Weapons.
        CurWeapon = Weapons[0];
        kind.actor = gameObject;
    }

    void Update()
    {
        CreationTime += Time.deltaTime;

        if (photonView.isMine)
        {
            Local();
        }
        else
        {
            Remote();
        }
    }

    /// <summary>
    /// Targets written by OnPhotonSerializeView and approached gradually by Remote rather than
    /// applied directly.
    /// </summary>
    Vector3 remotePos, remoteVel;
    Quaternion remoteRot;


    public void Local()
    {
        // Constraints are cleared first each frame; only the unmanned branch below freezes the
        // body again.
        r.constraints = RigidbodyConstraints.None;
        if (IsBeingDriven)
        {
            r.constraints = RigidbodyConstraints.None;

            EnterTimer += Time.deltaTime;
            // curScreen -1 means no menu is open; input is ignored otherwise.
            if (IngameInterface.instance.curScreen == -1)
            {
                GameResources.instance.CursorLocked = true;
            }
            if (CFInput.GetKeyDown(KeyCode.E) && EnterTimer >= 0.5f && IngameInterface.instance.curScreen == -1)
            {
                ExitVehicle();
            }

            // Follows the camera's yaw and roll but zeroes its pitch.
            CameraReference.rotation = Quaternion.Euler(new Vector3(0, VehicleDetector.instance.transform.eulerAngles.y,
                VehicleDetector.instance.transform.eulerAngles.z));

            for (int i = 0; i < Weapons.Count; i++)
            {
                // Key 1 selects index 0, key 2 index 1 and so on; pressing the key of the current
                // weapon does nothing.
                if (Input.GetKeyDown((i + 1).ToString()) && CurrentWeapon != i)
                {
                    if (Weapons[i] != null)
                    {
                        CurWeapon = Weapons[i];
                        CurrentWeapon = i;
                    }
                }
            }

            try
            {
                // M and N use GetKey, so holding them steps one weapon per frame. Stepping past
                // either end indexes outside Weapons, and the catch swallows the exception,
                // leaving the selection unchanged. For example, with three weapons at index 2,
                // scrolling up tries Weapons[3] and stays on 2.
                if (CFInput.GetAxis("Mouse ScrollWheel") > 0 || CFInput.GetKey(KeyCode.M))
                {
                    int nextIndex = CurrentWeapon + 1;

                    if (Weapons[nextIndex] != null)
                    {
                        if(Weapons[nextIndex]!=null)
                            CurWeapon = Weapons[nextIndex];
                        CurrentWeapon = nextIndex;
                    }
                    else
                    {
                        nextIndex = CurrentWeapon;
                    }
                }
                if (CFInput.GetAxis("Mouse ScrollWheel") < 0 || CFInput.GetKey(KeyCode.N))
                {
                    int nextIndex = CurrentWeapon - 1;

                    if (Weapons[nextIndex] != null)
                    {
                        
                        if(Weapons[nextIndex] != null)
                            CurWeapon = Weapons[nextIndex];
                        CurrentWeapon = nextIndex;
                        
                    }
                    else
                    {
                        nextIndex = CurrentWeapon;
                    }
                    
                }
            }
            catch { }

            // The cooldown only runs down while the helicopter is driven, and firing waits for it
            // to reach zero.
            CurWeapon.CurCooldown -= Time.deltaTime;

            if (CFInput.GetMouseButton(0) && IngameInterface.instance.curScreen == -1 && CurWeapon.CurCooldown <= 0)
            {
                IsShooting = true;

                RaycastHit hit;

                // Aims from just above the camera along its forward axis; the helicopter sits on
                // the Ignore Raycast layer while driven, so the ray passes through it.
                if (Physics.Raycast(Camera.main.transform.position + (Camera.main.transform.up * .15f), Camera.main.transform.forward * 100, out hit, Mathf.Infinity))
                {
                    lastMousePos = hit.point;
                }

                // timer only grows while the button is held. Example: FireRate 0.2 at 60 frames
                // per second fires a volley about every 12 frames, one projectile per ShootPos.
                timer += Time.deltaTime;
                if (timer >= CurWeapon.FireRate)
                {
                    if (CurWeapon.InstantiateOverNetwork == false)
                    {
                        IsShooting = true;

                        StartCoroutine(AnimateMuzzleFlash());

                        for (int i = 0; i < CurWeapon.ShootPos.Length; i++)
                        {
                            GameObject projectile = Instantiate(CurWeapon.Projectile, CurWeapon.ShootPos[i].position, Quaternion.LookRotation(lastMousePos - CurWeapon.ShootPos[i].position));

                            Audio.instance.PlaySound(CurWeapon.clip, .5f, CurWeapon.ShootPos[i].position);
                            // Only the owner's copy is flagged to deal damage; Remote spawns the
                            // same projectiles without setting doDamage.
                            if (projectile.GetComponent<Bullet>() != null)
                                projectile.GetComponent<Bullet>().doDamage = true;

                            CurWeapon.CurAmmoSpent += 1;
                        }
                    }
                    else
                    {
                        IsShooting = false;


                        StartCoroutine(AnimateMuzzleFlash());

                        for (int i = 0; i < CurWeapon.ShootPos.Length; i++)
                        {
                            // PhotonNetwork.Instantiate spawns by prefab name on all clients, so
                            // the prefab must be loadable from a Resources folder. Remote skips
                            // spawning for these weapons.
                            PhotonNetwork.Instantiate(CurWeapon.Projectile.name, CurWeapon.ShootPos[i].position, Quaternion.LookRotation(lastMousePos - CurWeapon.ShootPos[i].position), 0);
                            CurWeapon.CurAmmoSpent += 1;
                        }
                    }

                    timer = 0;
                }

                // Every projectile counts, so two ShootPos with AmmoToSpendTilCooldown 10 trigger
                // the cooldown after five volleys. Setting CurCooldown above zero blocks this
                // branch until it expires, so each reload starts only once.
                if (CurWeapon.CurAmmoSpent >= CurWeapon.AmmoToSpendTilCooldown)
                {
                    CurWeapon.CurCooldown = CurWeapon.Cooldown;

                    StartCoroutine(ReloadTransition(CurWeapon.Cooldown));
                }
            }
            else
            {
                IsShooting = false;
            }
        }
        else
        {
            // Once the helicopter has been entered, more than 10 unmanned seconds destroys it
            // through an overwhelming ApplyDamage call.
            if (PlayerEnteredAtLeastOneTime)
            {
                timeWithoutPlayerInside += Time.deltaTime;
                if (timeWithoutPlayerInside > 10)
                {
                    Debug.Log("Destroying Vehicle because of inactivity");
                    GetComponent<VehicleDamage>().ApplyDamage(1e10f);
                }
            }
            GetComponent<AudioSource>().Stop();

            // FreezePosition and FreezeRotation share no bits, so the XOR equals FreezeAll and
            // parks a landed helicopter; in the air the body moves freely.
            if(IsOnGround())
                r.constraints = RigidbodyConstraints.FreezePosition ^ RigidbodyConstraints.FreezeRotation;
            else
                r.constraints = RigidbodyConstraints.None;
        }
    }

    /// <summary>
    /// Resets the ammo of the weapon that started the cooldown, even if the player switched
    /// meanwhile.
    /// </summary>
    IEnumerator ReloadTransition(float time)
    {
        VehicleWeaponSet weapon = CurWeapon;
        Audio.instance.PlaySound(ReloadClip, 1f, transform.position);

        IngameInterface.instance.ReloadingSprite.enabled = true;
        yield return new WaitForSeconds(time);
        weapon.CurAmmoSpent = 0;
        IngameInterface.instance.ReloadingSprite.enabled = false;
    }

    public void OnPopupHidden()
    {
    }

    /// <summary>
    /// Casts 0.5 units down from a point 0.25 units along the helicopter's up axis, so ground up to
    /// about 0.25 units below the pivot counts as landed when upright.
    /// </summary>
    bool IsOnGround()
    {
        RaycastHit hit;

        if (Physics.Raycast(transform.position + (transform.up * .25f), Vector3.down, out hit, .5f))
        {
            return true;
        }

        return false;

    }

    public void Remote()
    {
        // Physics never moves remote copies; position and rotation come only from the
        // interpolation below.
        r.constraints = RigidbodyConstraints.FreezePosition ^ RigidbodyConstraints.FreezeRotation;

        CurWeapon = Weapons[CurrentWeapon];
        if (IsBeingDriven)
        {
            if (!GetComponent<AudioSource>().isPlaying)
            {
                GetComponent<AudioSource>().Play();
            }

            // Moves 5 × deltaTime of the remaining gap per frame, about 8% at 60 frames per
            // second, which smooths the stream updates.
            transform.position = Vector3.Lerp(transform.position, remotePos, 5f * Time.deltaTime);

            transform.rotation = Quaternion.Lerp(transform.rotation, remoteRot, 5f * Time.deltaTime);
        }
        else
        {
            // Unmanned remote copies follow position only, not rotation.
            controller.EngineForce = 0;

            transform.position = Vector3.Lerp(transform.position, remotePos, 5f * Time.deltaTime);
            r.velocity = remoteVel;
        }

        // Replays shots from the received IsShooting, CurrentWeapon and lastMousePos, timed by
        // this client's own timer rather than the owner's.
        if (IsShooting)
        {
            timer += Time.deltaTime;
            if (timer >= CurWeapon.FireRate)
            {
                if (CurWeapon.InstantiateOverNetwork == false)
                {

                    for (int i = 0; i < CurWeapon.ShootPos.Length; i++)
                    {
                        Instantiate(CurWeapon.Projectile, CurWeapon.ShootPos[i].position, Quaternion.LookRotation(lastMousePos - CurWeapon.ShootPos[i].position));

                        Audio.instance.PlaySound(CurWeapon.clip, .5f, CurWeapon.ShootPos[i].position);
                    }

                }
                StartCoroutine(AnimateMuzzleFlash());
                timer = 0;
            }
        }
    }

    /// <summary>
    /// Copies both camera offset sets to VehicleDetector and switches the camera, ammo display and
    /// crosshair to this vehicle.
    /// </summary>
    public void EnterVehicle()
    {
        PlayerEnteredAtLeastOneTime = true;
        timeWithoutPlayerInside = 0;
        VehicleDetector.instance.CurrentVehicle = transform;
        VehicleDetector.instance.mode = CameraMode.HelicopterChase;

        VehicleDetector.instance.VehicleForwardOffset = CameraForwardOffset;
        VehicleDetector.instance.VehicleHorizontalOffset = CameraHorizontalOffset;
        VehicleDetector.instance.VehicleVerticalOffset = CameraVerticalOffset;

        VehicleDetector.instance.AltVehicleForwardOffset = AltCameraForwardOffset;
        VehicleDetector.instance.AltVehicleHorizontalOffset = AltCameraHorizontalOffset;
        VehicleDetector.instance.AltVehicleVerticalOffset = AltCameraVerticalOffset;

        IsBeingDriven = true;
        AmmoDisplay.instance.CurrentVehicle = gameObject;
        AmmoDisplay.instance.mode = AmmoDisplayMode.Vehicle;
        EnterTimer = 0;
        GameResources.instance.CursorLocked = true;
        // Layer 2 is Unity's built-in Ignore Raycast layer, which keeps the aim and ground rays
        // from hitting this body.
        gameObject.layer = 2;

        GetComponent<AudioSource>().Play();
        // The engine sound starts at pitch 0.
        GetComponent<AudioSource>().pitch = 0;

        IngameInterface.instance.ShowCrosshair(CrossHair);

        // If PlayerInside belongs to another client, the entry is undone at once.
        if (IsBeingDriven && PlayerInside != null)
        {
            if (!PlayerInside.GetComponent<PhotonView>().isMine)
            {
                ForceExitVehicle();
            }
        }
    }

    /// <summary>
    /// Sent to all clients on exit so every copy falls silent.
    /// </summary>
    [PunRPC] public void StopAudios()
    {
        AudioSource[] sources = GetComponentsInChildren<AudioSource>();

        foreach (AudioSource s in sources) {
            s.Stop();
        }
    }

    public void ExitVehicle()
    {
        photonView.RPC("StopAudios", PhotonTargets.All);

        // Only the owner restores the player; other clients just reset the layer.
        if (photonView.isMine)
        {
            GameResources.instance.CursorLocked = true;

            VehicleDetector.instance.GetComponentInParent<PlayerNetworkController>().vehicleTransitionTimer = 0;
            VehicleDetector.instance.mode = CameraMode.FPS;
            VehicleDetector.instance.transform.localPosition = VehicleDetector.instance.OriginalPos;

            // The player reappears 2 units up and 5 units to the helicopter's left;
            // TeleportPosition is buffered so clients that join later get the same place.
            VehicleDetector.instance.controller.gameObject.transform.position = transform.position + Vector3.up * 2f - transform.right * 5f;
            VehicleDetector.instance.controller.enabled = true;

            VehicleDetector.instance.transform.rotation = VehicleDetector.instance.controller.transform.rotation;

            VehicleDetector.instance.GetComponent<FPSMouseLook>().enabled = true;

            IsBeingDriven = false;
            VehicleDetector.instance.transform.GetComponentInParent<PlayerNetworkController>().photonView.RPC("TeleportPosition", PhotonTargets.AllBuffered, transform.position + Vector3.up * 2f - transform.right * 5f);

            GameResources.instance.CursorLocked = true;
            AmmoDisplay.instance.CurrentVehicle = null;
            AmmoDisplay.instance.mode = AmmoDisplayMode.Player;

            Settings.instance.Sensitivity = Settings.instance.OriginalSensitivity;

            gameObject.layer = 0;
            controller.EngineForce = 0;
            IsShooting = false;
            VehicleDetector.instance.CurrentVehicle = null;

            IngameInterface.instance.HideCrosshair();

            // Buffered so clients that join later also see PlayerInside cleared.
            photonView.RPC("NotifyExitVehicle", PhotonTargets.AllBuffered);
        }
        else
        {
            gameObject.layer = 0;
        }
    }

    /// <summary>
    /// Matches the owner branch of ExitVehicle without the ownership check; EnterVehicle uses it to
    /// undo an entry at once.
    /// </summary>
    public void ForceExitVehicle()
    {
        photonView.RPC("StopAudios", PhotonTargets.All);

        GameResources.instance.CursorLocked = true;

        VehicleDetector.instance.GetComponentInParent<PlayerNetworkController>().vehicleTransitionTimer = 0;
        VehicleDetector.instance.mode = CameraMode.FPS;
        VehicleDetector.instance.transform.localPosition = VehicleDetector.instance.OriginalPos;

        VehicleDetector.instance.controller.gameObject.transform.position = transform.position + Vector3.up * 2f - transform.right * 5f;
        VehicleDetector.instance.controller.enabled = true;

        VehicleDetector.instance.transform.rotation = VehicleDetector.instance.controller.transform.rotation;

        VehicleDetector.instance.GetComponent<FPSMouseLook>().enabled = true;

        IsBeingDriven = false;
        VehicleDetector.instance.transform.GetComponentInParent<PlayerNetworkController>().photonView.RPC("TeleportPosition", PhotonTargets.AllBuffered, transform.position + Vector3.up * 2f - transform.right * 5f);

        GameResources.instance.CursorLocked = true;
        AmmoDisplay.instance.CurrentVehicle = null;
        AmmoDisplay.instance.mode = AmmoDisplayMode.Player;

        Settings.instance.Sensitivity = Settings.instance.OriginalSensitivity;

        gameObject.layer = 0;
        controller.EngineForce = 0;
        IsShooting = false;
        VehicleDetector.instance.CurrentVehicle = null;

        IngameInterface.instance.HideCrosshair();

        photonView.RPC("NotifyExitVehicle", PhotonTargets.AllBuffered);
    }

    [PunRPC]
    public void NotifyExitVehicle()
    {
        PlayerInside = null;
    }

    /// <summary>
    /// Shows every muzzle flash of the current weapon for 0.1 s.
    /// </summary>
    IEnumerator AnimateMuzzleFlash()
    {
        if (CurWeapon.MuzzleFlashes.Length > 0)
        {
            for (int i = 0; i < CurWeapon.MuzzleFlashes.Length; i++)
            {
                CurWeapon.MuzzleFlashes[i].SetActive(true);
            }

            yield return new WaitForSeconds(.1f);

            for (int i = 0; i < CurWeapon.MuzzleFlashes.Length; i++)
            {
                CurWeapon.MuzzleFlashes[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Eleven values per update; the read branch must receive them in the exact order and types
    /// they are sent, or every later value is misread.
    /// </summary>
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            //We own this player: send the others our data
            stream.SendNext(IsBeingDriven);
            stream.SendNext(transform.position);
            stream.SendNext(r.velocity);
            stream.SendNext(transform.rotation);

            stream.SendNext(IsShooting);
            stream.SendNext(CurrentWeapon);
            stream.SendNext(lastMousePos);

            stream.SendNext(controller.MainRotorController.RotarSpeed);
            stream.SendNext(controller.SubRotorController.RotarSpeed);
            stream.SendNext(teamName);
            stream.SendNext(controller.EngineForce);
        }
        else
        {
            //Network player, receive data
            IsBeingDriven = (bool)stream.ReceiveNext();
            remotePos = (Vector3)stream.ReceiveNext();
            remoteVel = (Vector3)stream.ReceiveNext();
            remoteRot = (Quaternion)stream.ReceiveNext();

            IsShooting = (bool)stream.ReceiveNext();
            CurrentWeapon = (int)stream.ReceiveNext();
            lastMousePos = (Vector3)stream.ReceiveNext();

            // Rotor speeds, team and engine force are applied directly on remote copies, unlike
            // the smoothed transform.
            controller.MainRotorController.RotarSpeed = (float)stream.ReceiveNext();
            controller.SubRotorController.RotarSpeed = (float)stream.ReceiveNext();
            teamName = (string)stream.ReceiveNext();
            controller.EngineForce = (float)stream.ReceiveNext();
        }
    }

    /// <summary>
    /// Only the driving owner plays impact sounds and deals damage, so each hit is counted once.
    /// Players with a different TeamName take 25 per unit of speed, so a hit at 10 units per second
    /// deals 250.
    /// </summary>
    public void OnCollisionEnter(Collision c)
    {
        if (IsBeingDriven && photonView.isMine)
        {

            // The integer Random.Range excludes its maximum, so any HitClips entry can play; the
            // array must not be empty.
            Audio.instance.PlaySound(HitClips[UnityEngine.Random.Range(0, HitClips.Length)], 1f, c.contacts[0].point);
            if (c.gameObject.GetComponentInParent<PlayerNetworkController>() != null)
            {
                if ((string)PhotonNetwork.player.customProperties["TeamName"] != (string)c.gameObject.GetComponentInParent<PlayerNetworkController>().photonView.owner.customProperties["TeamName"])
                {
                    c.gameObject.GetComponentInParent<PlayerDamage>().TotalDamage(25 * r.velocity.magnitude, PhotonNetwork.player);
                }
            }
        }
    }
}
