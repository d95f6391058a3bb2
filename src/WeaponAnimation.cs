/*
 * Plays a weapon's legacy Animation clips for idle, firing, reloading and drawing or holstering,
 * with speeds set per call. Reloading stretches one clip to the requested reload duration, unlike
 * the three-part sniper reload.
 */
using UnityEngine;

public class WeaponAnimation : MonoBehaviour {

    private string PlayThis;
    private FPScontroller motor;
    private GameObject player; 

    public string Idle = "Idle";    
    public string Reload = "Reload";
    public string Shoot = "Fire";
    public string TakeIn = "TakeIn";
    public string TakeOut = "TakeOut";

    public float FireAnimationSpeed = 1.0f;
    public float TakeInOutSpeed = 1.0f;

	void Start () {
	
        GetComponent<Animation>().Play(Idle);
        // The wrap mode is set on the whole component as the default for its clips, not per state.
        GetComponent<Animation>().wrapMode = WrapMode.Once;

	}

    public void Fire()
    {
        GetComponent<Animation>().Rewind(Shoot);
        GetComponent<Animation>()[Shoot].speed = FireAnimationSpeed;
        
        GetComponent<Animation>().Play(Shoot);
        
    }

    /// <summary>
    /// Stopping and rewinding restarts the clip from zero; speed is clip length over reloadTime, so
    /// a 2 s clip with reloadTime 4 plays at 0.5 and ends after 4 s, while reloadTime 0 gives
    /// infinite speed.
    /// </summary>
    public void Reloading(float reloadTime)
    {
        GetComponent<Animation>().Stop(Reload);

        GetComponent<Animation>()[Reload].speed = GetComponent<Animation>()[Reload].clip.length / reloadTime;
        GetComponent<Animation>().Rewind(Reload);
        GetComponent<Animation>().Play(Reload);
        
    }

    public void takeIn()
    {
        GetComponent<Animation>().Rewind(TakeIn);
        GetComponent<Animation>()[TakeIn].speed = TakeInOutSpeed;
        GetComponent<Animation>()[TakeIn].time = 0.0f;
        GetComponent<Animation>().Play(TakeIn);
    }

    public void takeOut()
    {
        GetComponent<Animation>().Rewind(TakeOut);
        GetComponent<Animation>()[TakeOut].speed = TakeInOutSpeed;
        GetComponent<Animation>()[TakeOut].time = 0.0f;
        GetComponent<Animation>().Play(TakeOut);
    }
    
}
