/*
 * Moves forward Speed × deltaTime each frame, raycasting that step first so it cannot skip past a
 * collider. Any hit destroys the bullet; damage is applied only when doDamage is set.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
	public float Speed = 200f;
	public float damage = 10f;
	public float LifeTime = 2f;
	[HideInInspector]
	public bool doDamage;

	void Start()
	{
		Destroy(gameObject, LifeTime);
	}

	void Update()
	{
		RaycastHit hit;
		float step = Speed * Time.deltaTime;

		if (Physics.Raycast(transform.position, transform.forward, out hit, step))
		{
			if (doDamage)
			{
				WeaponScript.DamageHit(hit, damage);
			}
			Destroy(gameObject);
			return;
		}

		transform.position += transform.forward * step;
	}
}
