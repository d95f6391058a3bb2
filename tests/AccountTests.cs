/*
 * End-to-end tests of login, registration, guest play and stat pushing, run against the live
 * authentication service at Host.AuthAddress. Post and Ranked seed that service directly, without
 * the UI, so each test can start with known accounts. The tests themselves drive the game through
 * Cmd strings and then read the results back with Text, Find and PlayerPrefs. Several tests switch
 * CultureInfo.CurrentCulture to de-DE, so that any code formatting or parsing numbers in the
 * current culture would fail their checks.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AccountTests : World
{
	/// <summary>
	/// Fields are read as alternating name and value pairs, so an odd count makes fields[i + 1] run
	/// past the array. The call blocks on Wait and returns the response body even when the status
	/// is an error. If the request throws, it returns the empty text.
	/// </summary>
	internal static string Post(string page, params string[] fields)
	{
		WWWForm form = new WWWForm();
		for (int i = 0; i < fields.Length; i += 2) form.AddField(fields[i], fields[i + 1]);
		WWW www = new WWW(Host.AuthAddress + page, form);
		www.Wait();
		return www.text;
	}

	static string LoginRow(string name) => Post("login.php", "username", name, "password", Encryption.Hash("pw"));

	// Another player's account, password "pw", pushed to a level with 2 kills a level and 1 death.
	internal static void Ranked(string name, int level)
	{
		// The order is fixed: push.php needs a token, the token comes from a login, and the login
		// needs the registered account. With level 3, for example, the push sends kills 6 and
		// deaths 1.
		Post("register.php", "username", name, "password", Encryption.Hash("pw"));
		Post("push.php", "token", LoginRow(name).Split(';')[1], "level", "" + level, "exp", "0", "kills", "" + 2 * level, "deaths", "1");
	}

	public AccountTests()
	{
		// Every test starts after this 0.1 s wait, which ServiceUpShowsLogin relies on to see the
		// login feedback without waiting itself.
		Wait(0.1f);
	}

	void Login(string name, string password)
	{
		Cmd("set Username " + name, "set Password " + password, "click LoginButton");
		// One second gives the service time to answer before the caller checks the feedback.
		Wait(1);
	}

	[Fact]
	public void ServiceUpShowsLogin()
	{
		Assert.Equal("Please Login or Create a New Account", Text("Feedback"));
		Assert.NotNull(Find("LoginButton"));
	}

	[Fact]
	public void ServiceDownSaysSo()
	{
		// Points authentication at an address where nothing answers and restarts the host. The
		// finally clears the variable even if Start throws, so later tests reach the real service
		// again.
		Environment.SetEnvironmentVariable("AUTH_SERVICE", "http://127.0.0.1:9/service/");
		try { Host.Start(); }
		finally { Environment.SetEnvironmentVariable("AUTH_SERVICE", null); }
		Wait(0.1f);
		Assert.Equal("Couldn't connect to the Authentication Service.\nPlease try again later.", Text("Feedback"));
		Assert.Null(Find("LoginButton"));
	}

	[Fact]
	public void RegisterChecksFieldsAndNameThenLogsIn()
	{
		// Pre-registers "taken" so the duplicate-name check can fire. The register checks then run
		// in order: empty fields, password mismatch, existing name, and finally success, followed
		// by an automatic login about two seconds later.
		Ranked("taken", 1);
		Cmd("click ShowRegisterButton", "click RegisterButton");
		Assert.Equal("Invalid Username.\nPlease enter a valid Username.", Text("Feedback"));
		Cmd("set RegisterUsername taken", "set RegisterPassword pw", "set RegisterPasswordConfirm px", "click RegisterButton");
		Assert.Equal("Passwords doesn't match!", Text("Feedback"));
		Cmd("set RegisterPasswordConfirm pw", "click RegisterButton");
		Assert.Equal("An account with that Username already exists.", Text("Feedback"));
		Cmd("set RegisterUsername ann", "click RegisterButton");
		Assert.Equal("Account created!\nLogging in automatically...", Text("Feedback"));
		Wait(2);
		Assert.Equal("Welcome, ann!", Text("PlayerName"));
	}

	[Fact]
	public void LoginSavesCredentialsAndPrefillsNextStart()
	{
		Ranked("bob", 3);
		// The wrong password is tried first to show that a failed login keeps the login screen and
		// reports the error.
		Login("bob", "wrong");
		Assert.Equal("Incorrect Credentials", Text("Feedback"));
		Login("bob", "pw");
		Assert.Null(Find("LoginInterface"));
		Assert.Equal(("Welcome, bob!", "Level: 3", "Experience: 0"), (Text("PlayerName"), Text("PlayerLevel"), Text("PlayerExperience")));
		Assert.NotNull(Find("JoinRegionUSButton"));
		// PlayerPrefs holds the hash, not the plain password.
		Assert.Equal(Encryption.Hash("pw"), PlayerPrefs.GetString("password"));
		// Restarting the host checks that the saved username is filled into the login field on the
		// next start.
		Host.Start();
		Wait(0.1f);
		Assert.Equal("bob", Find("Username").GetComponent<InputField>().text);
	}

	[Fact]
	public void GuestHasLevelZero()
	{
		Cmd("click PlayAsGuestButton");
		// A guest name is "Guest" followed by one to four digits.
		Assert.Matches(@"^Welcome, Guest\d{1,4}!$", Text("PlayerName"));
		Assert.Equal("Level: 0", Text("PlayerLevel"));
		Assert.True(Authentication.instance.MyAccount.IsGuest);
	}

	[Fact]
	public void ProgressIsPushedOnSpaceAndRankUp()
	{
		// "top" at level 9 outranks cat, so cat's ranking position ends up as 2 rather than 1.
		Ranked("top", 9);
		Ranked("cat", 1);
		Login("cat", "pw");
		Authentication.instance.MyAccount.kills = 4;
		Authentication.instance.MyAccount.experience = 1.25f;
		// Under de-DE, culture-formatted output would write 1,25; the expected "1.25" requires the
		// push to format with the invariant culture.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		Cmd("key Space");
		Assert.EndsWith(";cat;1;1.25;4;1", LoginRow("cat"));
		// Gaining experience here ranks cat up to level 2 with experience reset to 0 and triggers
		// another push without any key press.
		GameResources.instance.GetExp(1);
		Wait(0.1f);
		Assert.EndsWith(";cat;2;0;4;1", LoginRow("cat"));
		Cmd("click JoinRegionEUButton");
		Wait(0.1f);
		Cmd("click ShowPlayersButton");
		Wait(0.1f);
		Assert.Equal("Your position: 2", Text("Position"));
	}

	[Fact]
	public void ParsesLoginAndRankingRows()
	{
		Account a = new Account();
		// Under de-DE, "2.5" would read as 25 if parsed with the current culture, so the 2.5f
		// check below requires invariant parsing.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		// A login row is status;token;name;level;exp;kills;deaths. Parsing it also sets the Photon
		// player name.
		AccountUtility.ParseAccountData(a, "success;t0k;amy;7;2.5;10;3");
		Assert.Equal(("t0k", "amy", 7, 2.5f, 10, 3), (a.token, a.username, a.level, a.experience, a.kills, a.deaths));
		Assert.Equal("amy", PhotonNetwork.player.name);
		// A ranking row is position;level;name;kills;deaths.
		AccountUtility.ParseRankingData(a, "4;12;zed;30;9");
		Assert.Equal((4, 12, "zed", 30, 9), (a.PositionInRanking, a.level, a.username, a.kills, a.deaths));
		// A non-numeric level throws FormatException instead of falling back to a default.
		Assert.Throws<FormatException>(() => AccountUtility.ParseAccountData(a, "success;t;amy;seven;0;0;0"));
	}
}
