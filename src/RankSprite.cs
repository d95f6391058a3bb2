using UnityEngine;

/// <summary>
/// Has no behaviour yet; it can be attached without affecting anything.
/// </summary>
public class RankSprite : MonoBehaviour
{

	// Use this for initialization
	void Start ()
  {
	
	}
	
	// Update is called once per frame
	void Update ()
  {
	
	}
}
