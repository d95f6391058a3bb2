/*
 * Keeps cross-scene game data and the local player's progress. Awake publishes the component
 * through instance and fills fifty rank entries. Update applies CursorLocked to the system cursor
 * and advances the kill-spree clock. GetExp levels up the account held by Authentication and
 * announces multi-kills. Other code only sets CursorLocked, and Update enforces it each frame.
 */
using System.Collections.Generic;
using UnityEngine;
using ExitGames.Client.Photon;

public class GameResources : MonoBehaviour {
    public static GameResources instance;
    public float ExpForKill;
    [HideInInspector]
    public List<PlayerNetworkController> PlayerActors = new List<PlayerNetworkController>();
    public float baseExp = 1.5f;
    public List<Weapon> GameWeapons = new List<Weapon>();
    public List<GameObject> GameVehicles = new List<GameObject>();
    public bool CursorLocked;
    public List<GameRank> Ranks = new List<GameRank>();
    public float OutOfPerimeterSeconds = 10f;
    /// <summary>
    /// Starting at infinity puts the first GetExp call outside the 15 s window, so the spree starts
    /// from zero.
    /// </summary>
    private float KillingSpreeTimer = Mathf.Infinity;
    private int killingSpreeMultiplier;

    public AudioClip levelUpClip;

    public AudioClip[] KillSpreeClips;

    void Awake() {
        instance = this;
        DontDestroyOnLoad(this.gameObject);

        // Fills levels 1 to 50 from sprites icons/1 to icons/50 in a Resources folder; a missing
        // sprite leaves that rankIco null.
        for (int i = 1; i <= 50; i++) {
            GameRank rank = new GameRank();
            rank.level = i;
            rank.rankIco = Resources.Load<Sprite>("icons/" + i);
            Ranks.Add(rank);
        }
    }

    void Update() {
        if (CursorLocked) {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }
        else {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }

        KillingSpreeTimer += Time.deltaTime;
    }

    /// <summary>
    /// The threshold is baseExp times level. Example: baseExp 1.5 at level 4 needs more than 6, so
    /// experience 5 plus a gain of 1.5 reaches 6.5, raises the level to 5 and resets experience to
    /// 0, dropping the excess.
    /// </summary>
    public void GetExp(float exp) {
        float expNeeded = baseExp * Authentication.instance.MyAccount.level;

        if (Authentication.instance.MyAccount.experience + exp > expNeeded) {

            // At level 50 a gain that crosses the threshold changes neither level nor experience.
            if (Authentication.instance.MyAccount.level != 50) {
                PopupInfoMessage.instance.ShowMessage("Rank Up!", Color.yellow);
                Audio.instance.PlaySound(levelUpClip, 1f, transform.position, true);
                Authentication.instance.MyAccount.level++;
                Authentication.instance.MyAccount.experience = 0;
                Authentication.instance.PushProgress();

                Hashtable hash = new Hashtable();
                hash.Add("level", Authentication.instance.MyAccount.level);
                PhotonNetwork.player.SetCustomProperties(hash);
            }
        }
        else {
            Authentication.instance.MyAccount.experience += exp;
        }

        // Every call counts toward the spree. Calls at 0, 10 and 20 s give multipliers 0, 1 and 2,
        // announcing a double and then a triple kill; a gap over 15 s resets it to 0.
        // KillSpreeClips needs eight entries, used at index multiplier minus one up to 7.
        if (KillingSpreeTimer <= 15) {
            killingSpreeMultiplier++;

            if (killingSpreeMultiplier == 1) {
                Audio.instance.PlaySound(KillSpreeClips[0], 1f, transform.position, true);
                PopupInfoMessage.instance.ShowMessage("Double Kill!", Color.red);
            }
            else if (killingSpreeMultiplier == 2) {
                Audio.instance.PlaySound(KillSpreeClips[1], 1f, transform.position, true);
                PopupInfoMessage.instance.ShowMessage("Triple Kill!", Color.red);
            }
            else if (killingSpreeMultiplier == 3) {
                Audio.instance.PlaySound(KillSpreeClips[2], 1f, transform.position, true);
                PopupInfoMessage.instance.ShowMessage("Multi Kill!", Color.red);
            }
            else if (killingSpreeMultiplier == 4) {
                Audio.instance.PlaySound(KillSpreeClips[3], 1f, transform.position, true);
                PopupInfoMessage.instance.ShowMessage("Killing Spree!", Color.red);
            }
            else if (killingSpreeMultiplier == 5) {
                Audio.instance.PlaySound(KillSpreeClips[4], 1f, transform.position, true);
                PopupInfoMessage.instance.ShowMessage("Holy Shit!", Color.red);
            }
            else if (killingSpreeMultiplier == 6) {
                Audio.instance.PlaySound(KillSpreeClips[5], 1f, transform.position, true);
                PopupInfoMessage.instance.ShowMessage("Ludicrous Kill!", Color.red);
            }
            else if (killingSpreeMultiplier == 7) {
                Audio.instance.PlaySound(KillSpreeClips[6], 1f, transform.position, true);
                PopupInfoMessage.instance.ShowMessage("Ultra Kill!", Color.red);
            }
            else if (killingSpreeMultiplier >= 8) {
                Audio.instance.PlaySound(KillSpreeClips[7], 1f, transform.position, true);
                PopupInfoMessage.instance.ShowMessage("Whicked Sick!", Color.red);
            }
        }
        else {
            killingSpreeMultiplier = 0;
        }

        KillingSpreeTimer = 0;
    }

    /// <summary>
    /// A level with no matching entry, a null icon or an exception during the lookup all return the
    /// icon of the first entry in Ranks.
    /// </summary>
    public Sprite GetRankSpriteByLevel(int level) {

        try {
            Sprite s = Ranks.Find(r => r.level == level).rankIco;

            if (s != null)
                return s;
            else
                return Ranks[0].rankIco;
        }
        catch {
            return Ranks[0].rankIco;
        }
    }
}
