/*
 * Tests for the demo explosion effect and its timed clean-up, the page bridge commands sent to the
 * GardeRa_api object, and the timed popups and cursor lock. Timings are checked by waiting set
 * amounts and sampling transforms, components and printed output in between. "x == null" on
 * destroyed objects uses Unity's overloaded equality, which reports destroyed objects as null.
 */
using UnityEngine;
using Xunit;

public class EffectTests : World
{
	[Fact]
	public void WallSpawnsEffectsThatCleanUp()
	{
		Cmd("click PlayAsGuestButton", "click JoinRegionUSButton");
		Wait(1);
		Cmd("click ShowCreateButton", "click CreateRoomButton");
		Wait(1);
		Cmd("click DemoWall");
		GameObject fx = Find("WFX_Explosion(Clone)");
		// The third argument of Assert.Equal is the decimal precision, here three places.
		Assert.Equal(29.5f, fx.transform.position.z, 3);
		Assert.Equal(2.5f, fx.transform.position.y, 3);
		Assert.Equal(-1, fx.transform.forward.z, 3);
		Transform sniper = Find("Sniper").transform, fire = fx.transform.Find("Fire");
		// Angles are sampled before and after 0.5 s: 27.5° means the sniper turns 55° a second and
		// the fire turns 40° a second. Mathf.Repeat folds the difference into 0 to 360, so
		// wrapping past 360 does not produce a negative value.
		float[] before = { sniper.eulerAngles.y, fire.localEulerAngles.y };
		float scorch = fx.transform.Find("Scorch").localEulerAngles.y;
		Wait(0.5f);
		Assert.Equal(27.5f, Mathf.Repeat(sniper.eulerAngles.y - before[0], 360), 1);
		Assert.Equal(20, Mathf.Repeat(fire.localEulerAngles.y - before[1], 360), 1);
		// By 1.7 s the Fire child has been destroyed while Scorch remains; by 2.5 s the whole
		// effect is gone.
		Wait(1.2f);
		Assert.True(fx.transform.Find("Fire") == null);
		Assert.NotNull(fx.transform.Find("Scorch"));
		Wait(0.8f);
		Assert.True(fx == null);

		fx = Find("DemoWall").GetComponent<WFX_Demo>().spawnParticle();
		// A second spawn gets a different scorch angle from the first.
		Assert.NotEqual(scorch, fx.transform.Find("Scorch").localEulerAngles.y);
		// With OnlyDeactivate set, the auto-destruct component deactivates the Fire object instead
		// of destroying it, so the effect itself survives.
		fx.GetComponentInChildren<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
		Wait(2.5f);
		Assert.False(fx.transform.Find("Fire").gameObject.activeSelf);
		Assert.True(fx != null);
	}

	[Fact]
	public void PageBridgeCodesAndSiteCheck()
	{
		// Command 0 pauses audio and 2 sets timeScale to 0; 1 and 3 undo those two; 7 turns
		// contentLimitation on; 9 is unknown and only logs.
		Cmd("send GardeRa_api apiMnger 0");
		Assert.True(AudioListener.pause);
		Cmd("send GardeRa_api apiMnger 2");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Printed("ga__game paused? True"));
		Cmd("send GardeRa_api apiMnger 1", "send GardeRa_api apiMnger 3");
		Assert.False(AudioListener.pause);
		Assert.Equal(1, Time.timeScale);
		garter.contentLimitation = false;
		Cmd("send GardeRa_api apiMnger 7", "send GardeRa_api apiMnger 9");
		Assert.True(garter.contentLimitation);
		Assert.True(Printed("ga__!!! unspecific command for Api Manager !!!"));

		// Called between frames: GameResources re-applies its own cursor state every frame.
		garter.I.apiMnger(4);
		Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
		Assert.False(Cursor.visible);
		// Each callAd and cursor command pair is checked in turn, and the three differently
		// numbered midroll lines checked below all have to be printed.
		garter.I.callAd();
		garter.I.apiMnger(6);
		Assert.True(Cursor.visible);
		garter.I.callAd(1);
		garter.I.apiMnger(5);
		Assert.Equal(CursorLockMode.None, Cursor.lockState);
		garter.I.callAd();
		Assert.True(Printed("midrollSurprise (110)") && Printed("midrollSurprise (211)") && Printed("midrollSurprise (101)"));

		GameObject login = Find("LoginInterface");
		// An absolute URL on an unlisted site makes the protection check mark the build as
		// pirated, print the redirect address and rebuild the login interface. The old object is
		// destroyed and a new one appears.
		Application.absoluteURL = "http://games.example.com/play";
		Cmd("send GardeRa_api protection");
		Assert.True(garter.I.PirateVersion());
		Assert.True(Printed("http://www.dorvarix.com/en"));
		Assert.True(login == null);
		Assert.NotNull(Find("LoginInterface"));
	}

	[Fact]
	public void PopupsClearAndCursorLocks()
	{
		PopupInfoMessage.instance.ShowMessage("Rank Up!", Color.yellow);
		IngameFeedback.instance.ShowFeedback("Hello", 1);
		// The popup message is still shown at 0.4 s and cleared by 0.6 s. The one-second feedback
		// image is still on at 0.6 s and off by 1.1 s.
		Wait(0.4f);
		Assert.Equal("Rank Up!", Text("PopupInfoMessage"));
		Wait(0.2f);
		Assert.Equal("", Text("PopupInfoMessage"));
		Assert.True(Find("IngameFeedback").GetComponent<UnityEngine.UI.Image>().enabled);
		Wait(0.5f);
		Assert.False(Find("IngameFeedback").GetComponent<UnityEngine.UI.Image>().enabled);
		Assert.False(IngameFeedback.instance.IsOpened);

		GameResources.instance.CursorLocked = true;
		// One frame is enough for the cursor state to be applied.
		Wait(0);
		Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
		Assert.False(Cursor.visible);
	}
}
