/*
 * Drives a physics projectile that points along its velocity, and on impact or after a timer
 * spawns an explosion, passes it the isRemote flag, stops child particles and destroys itself.
 * Collisions only record the impact orientation; whether they end the projectile depends on
 * destroyDelay.
 */
using UnityEngine;



[RequireComponent (typeof (Rigidbody))]
public class Projectile : MonoBehaviour {

    public float timeOut = 3.0f;
    public GameObject explosion;
    public float ProjectileForce = 5.0f;
    public float destroyDelay;
    public GameObject[] objectsToDestroy;


    private ContactPoint contact;
    private Quaternion rotation = Quaternion.identity;
    [HideInInspector]
    public bool isRemote;
    public bool ApplyProjectileForceOnStart;
   

	/// <summary>
	/// A positive destroyDelay replaces timeOut as the fuse: destroyDelay 1.5 kills after 1.5 s
	/// whatever is hit, while 0 falls back to timeOut, 3 s by default.
	/// </summary>
	void Start () {
        if (destroyDelay > 0)
        {
            Invoke("Kill", destroyDelay);
        }
        else
        {
            Invoke ("Kill", timeOut);
        }
        
        

        if(ApplyProjectileForceOnStart)
        {
            GetComponent<Rigidbody>().AddForce(transform.forward * ProjectileForce, ForceMode.Impulse);
        }

          
	}
	
    void  FixedUpdate () {
	
        transform.rotation = Quaternion.LookRotation(GetComponent<Rigidbody>().velocity);
	}

    /// <summary>
    /// With destroyDelay set, hits only update the explosion rotation, so the delayed Kill uses the
    /// normal of the most recent contact.
    /// </summary>
    void OnCollisionEnter (Collision collision) {
      
        contact = collision.contacts[0];       
        rotation = Quaternion.FromToRotation(Vector3.up, contact.normal);

        if (destroyDelay > 0)
        {
            return;
        }
        

        Kill ();
    }

    /// <summary>
    /// If nothing was hit, rotation is still identity. The explosion prefab needs an
    /// ExplosionDamage component for the isRemote line to work, and children are detached before
    /// Destroy so trails and emitters outlive the projectile.
    /// </summary>
    void  Kill () {
        GameObject explosion = Instantiate(this.explosion, transform.position, rotation);
      
        explosion.GetComponent<ExplosionDamage>().isRemote = isRemote;

        ParticleEmitter emitter = GetComponentInChildren <ParticleEmitter>();
        
        if (emitter)
        {
            emitter.emit = false;
        }
        

        transform.DetachChildren ();
        Destroy(gameObject);

        if (objectsToDestroy.Length>0)
        {
            for (int i=0; i<objectsToDestroy.Length; i++)
            {
                Destroy(objectsToDestroy[i]);
            }
        }    
    }
    

}
