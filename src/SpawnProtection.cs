/*
 * Flashes the material in ProtectionColor when GetHit plays HitClip at the object, then fades the
 * flash out.
 */
using UnityEngine;

public class SpawnProtection : MonoBehaviour {
	
	public Color ProtectionColor = Color.red;
	private Color current;
	public string Team;
	public AudioClip HitClip;
	
	// Use this for initialization
	void Start () {
		current = ProtectionColor;
		current.a = 0;
		GetComponent<Renderer>().material.color = current;
	}
	
	// Update is called once per frame
	void Update () {
		// At 5 alpha per second, a full flash fades to zero in 0.2 seconds.
		current.a -= 5 * Time.deltaTime;
		
		if(current.a <= 0)
		{
			current.a = 0;
		}
		
		GetComponent<Renderer>().material.color = current;
	}
	
	public void GetHit()
	{
		current.a = 1;
		Audio.instance.PlaySound(HitClip,1,transform.position);
	}
}
