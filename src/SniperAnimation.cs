/*
 * Plays the sniper rifle's legacy Animation clips for firing, drawing, holstering and a three-part
 * reload whose middle clip is queued several times. Callers pass the desired reload duration and
 * Reloading scales clip speeds from the summed clip lengths; every clip plays once.
 */
using UnityEngine;

public class SniperAnimation : MonoBehaviour {

    private string PlayThis;
    private FPScontroller motor;
    private GameObject player; 

    public string Idle = "Idle";    
    public string ReloadBegin = "Reload_1_3";
    public string ReloadMiddle = "Reload_2_3";
    public string ReloadEnd = "Reload_3_3";
    public string Shoot = "Fire";
    public string TakeIn = "TakeIn";
    public string TakeOut = "TakeOut";

    public float FireAnimationSpeed = 1.0f;
    public float TakeInOutSpeed = 1.0f;

    public float ReloadMiddleRepeat = 4.0f;

    /// <summary>
    /// Every named clip must exist on the Animation component, since indexing a missing state gives
    /// null and the wrapMode assignment then fails.
    /// </summary>
    void Awake()
    {

        GetComponent<Animation>().Play(Idle);


        GetComponent<Animation>()[Idle].wrapMode = WrapMode.Once;
        GetComponent<Animation>()[ReloadBegin].wrapMode = WrapMode.Once;
        GetComponent<Animation>()[ReloadMiddle].wrapMode = WrapMode.Once;
        GetComponent<Animation>()[ReloadEnd].wrapMode = WrapMode.Once;
        GetComponent<Animation>()[Shoot].wrapMode = WrapMode.Once;
        GetComponent<Animation>()[TakeIn].wrapMode = WrapMode.Once;
        GetComponent<Animation>()[TakeOut].wrapMode = WrapMode.Once;

    }

    public void Fire()
    {
        GetComponent<Animation>().Rewind(Shoot);
        GetComponent<Animation>()[Shoot].speed = FireAnimationSpeed;
        GetComponent<Animation>().Play(Shoot);
        
    }

    /// <summary>
    /// Speeds come from total clip time over reloadTime, halved for begin and end and divided by
    /// 1.4 for the middle. Example: begin 1 s, middle 0.5 s four times, end 1 s gives 4 s; with
    /// reloadTime 4 the ratio is 1, so begin and end play at 0.5 and each middle at about 0.71.
    /// </summary>
    public void Reloading(float reloadTime)
    {        

        float TotalAnimsTime = GetComponent<Animation>()[ReloadBegin].clip.length + GetComponent<Animation>()[ReloadMiddle].clip.length * ReloadMiddleRepeat + GetComponent<Animation>()[ReloadEnd].clip.length;


        AnimationState AnimBegin = GetComponent<Animation>().CrossFadeQueued(ReloadBegin);
        AnimBegin.speed = (TotalAnimsTime / reloadTime) / 2f;

       // The float repeat count is compared with an int, so 4 queues four middle clips and 4.5
       // queues five, while TotalAnimsTime uses the unrounded 4.5.
       for (int i = 0; i < ReloadMiddleRepeat; i++)
      {
          AnimationState AnimMiddle = GetComponent<Animation>().CrossFadeQueued(ReloadMiddle);
          AnimMiddle.speed = (TotalAnimsTime / reloadTime) / 1.4f;
      }

       AnimationState AnimEnd = GetComponent<Animation>().CrossFadeQueued(ReloadEnd);
       AnimEnd.speed = (TotalAnimsTime / reloadTime) / 2f;


        
    }

    /// <summary>
    /// Rewinding and zeroing time restarts the draw clip even if it was mid-play.
    /// </summary>
    public void takeIn()
    {
        GetComponent<Animation>().Rewind(TakeIn);
        GetComponent<Animation>()[TakeIn].speed = TakeInOutSpeed;
        GetComponent<Animation>()[TakeIn].time = 0f;
        GetComponent<Animation>().Play(TakeIn);
    }

    public void takeOut()
    {
        GetComponent<Animation>().Rewind(TakeOut);
        GetComponent<Animation>()[TakeOut].speed = TakeInOutSpeed;
        GetComponent<Animation>()[TakeOut].time = 0f;
        GetComponent<Animation>().Play(TakeOut);
    }
    
}
