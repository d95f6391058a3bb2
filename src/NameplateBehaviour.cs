/*
 * Keeps a screen-space nameplate above its `controller` every frame and refreshes the rank icon
 * and name from the owning network player. `Start` caches the `Image` on the first child and the
 * `Text` on this object. Nothing updates until `controller` is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class NameplateBehaviour : MonoBehaviour
{
  private Image rankSprite;
  private Text playername;
  [HideInInspector]
  public Transform controller;
	// Use this for initialization
	void Start ()
  {
    rankSprite = transform.GetChild(0).GetComponent<Image>();
    playername = GetComponent<Text>();
  }

  void Update()
  {
    if(controller != null)
    {

      if(controller == null || Camera.main == null)
        return;
      
      // The offset is five times the controller's local Y scale, e.g. a scale of 1 puts the plate
      // 5 units above the pivot.
      transform.position = Camera.main.WorldToScreenPoint(controller.position + Vector3.up * controller.transform.localScale.y * 5);
      // The owner's "level" property must be a boxed int for this cast to succeed.
      rankSprite.sprite = GameResources.instance.GetRankSpriteByLevel((int)controller.GetComponent<PhotonView>().photonView.owner.customProperties["level"]);
      playername.text = controller.GetComponent<PhotonView>().photonView.owner.name;
    }
  }

}

[System.Serializable]
public class Nameplate
{
  public PhotonPlayer player;
  public PlayerNetworkController controller;
  public NameplateBehaviour plateUI;
}
