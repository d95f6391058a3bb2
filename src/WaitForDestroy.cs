using UnityEngine;

public class WaitForDestroy : MonoBehaviour {

    public float lifeTime = 2.0f;

    // Use this for initialization
    void Awake()
    {
        // Destroys this object lifeTime seconds after it is created.
        Destroy(gameObject, lifeTime);
    }
	
}
