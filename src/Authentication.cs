using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
public class Authentication : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so other scripts reach the service through this single instance.
    /// </summary>
    public static Authentication instance;
    public Account MyAccount;
    /// <summary>
    /// Endpoint names such as login.php are appended directly to this, so it must end with a slash.
    /// </summary>
    public string NameServer = "http://auth.example/service/";
    private void Awake()
    {
        instance = this;
        // Kept across scene loads so that MyAccount survives into later scenes.
        DontDestroyOnLoad(gameObject);
    }
    /// <summary>
    /// Runs as a coroutine. The login panels stay hidden until the base address answers, and on a
    /// network error they stay hidden with only the red message showing.
    /// </summary>
    private IEnumerator Start()
    {
        LoginInterface.instance.SetScreen(-1);
        LoginInterface.instance.Feedback.text = "Reaching the Authentication Service...";
     WWW www = new WWW(NameServer);
        yield return www;
        if (!String.IsNullOrEmpty(www.error))
        {
            LoginInterface.instance.Feedback.color = Color.red;
            LoginInterface.instance.Feedback.text = "Couldn't connect to the Authentication Service.\nPlease try again later.";
            yield break;
        }
        LoginInterface.instance.SetScreen(0);

    }

    private void Update()
    {
        // Space triggers a progress upload, and PushProgress filters out guests.
        if (CFInput.GetKeyDown(KeyCode.Space))
        {
            PushProgress();
        }
    }


    public void Register(string username, string password, string confirmPassword)
    {
        StartCoroutine(_Register(username,password,confirmPassword));
    }

    private IEnumerator _Register(string username, string password, string confirmPassword)
    {
        // The hash is computed before validation. On success the plain password, not this hash, is
        // passed to _Login, which hashes it itself.
        string hashedPass = Encryption.Hash(password);
        if (String.IsNullOrEmpty(username))
        {
            LoginInterface.instance.Feedback.color = Color.red;
            LoginInterface.instance.Feedback.text = "Invalid Username.\nPlease enter a valid Username.";
            yield break;
        }
        if (String.IsNullOrEmpty(password))
        {
            LoginInterface.instance.Feedback.color = Color.red;
            LoginInterface.instance.Feedback.text = "Invalid Password.";
            yield break;
        }
        if (String.IsNullOrEmpty(confirmPassword))
        {
            LoginInterface.instance.Feedback.color = Color.red;
            LoginInterface.instance.Feedback.text = "Invalid Password Confirmation.";
            yield break;
        }
        // Checks run in order: name, password, confirmation, then match. The first failure sets
        // red feedback and stops.
        if (password == confirmPassword)
        {
           
                WWWForm form = new WWWForm();
                form.AddField("username", username);
                form.AddField("password", hashedPass);

           
                WWW www = new WWW(NameServer + "register.php", form);
                yield return www;
            if (!String.IsNullOrEmpty(www.error))
            {
                LoginInterface.instance.Feedback.color = Color.red;
                LoginInterface.instance.Feedback.text = "Error:\n" + www.error;
                yield break;
            }

            string result = www.text;
            // A reply containing "Error" anywhere is shown verbatim. Otherwise "used" means a
            // duplicate name, and "Registered Successfully" starts a login after a one-second
            // pause. A reply matching none of these leaves the feedback unchanged.
            if (!result.Contains("Error"))
            {
                if (result.Contains("used"))
                {
                    LoginInterface.instance.Feedback.color = Color.red;
                    LoginInterface.instance.Feedback.text = "An account with that Username already exists.";
                    yield break;
                }
                else if (result.Contains("Registered Successfully"))
                {
                    LoginInterface.instance.Feedback.color = Color.cyan;
                    LoginInterface.instance.Feedback.text = "Account created!\nLogging in automatically...";
                    yield return new WaitForSeconds(1.0f);
                    StartCoroutine(_Login(username, password));
                }
            }
            else
            {
                LoginInterface.instance.Feedback.color = Color.red;
                LoginInterface.instance.Feedback.text = result;
                yield break;

            }

        }
        else
        {
            LoginInterface.instance.Feedback.color = Color.red;
            LoginInterface.instance.Feedback.text = "Passwords doesn't match!";
        }

    }

    public void Login(string username,string password)
    {
        StartCoroutine(_Login(username,password));
    }
    private IEnumerator _Login(string username,string password)
    {

        // Switches to the main panel first, so the Authenticating message is visible even when the
        // login was started from registration.
        LoginInterface.instance.SetScreen(0);
        LoginInterface.instance.Feedback.color = Color.white;
        LoginInterface.instance.Feedback.text = "Authenticating...";
        if (String.IsNullOrEmpty(username))
        {
            LoginInterface.instance.Feedback.color = Color.red;
            LoginInterface.instance.Feedback.text = "Invalid Username.";
            yield break;
        }
        if (String.IsNullOrEmpty(password))
        {
            LoginInterface.instance.Feedback.color = Color.red;
            LoginInterface.instance.Feedback.text = "Invalid Password";
            yield break;
        }
        WWWForm form = new WWWForm();
        form.AddField("username", username);
        form.AddField("password", Encryption.Hash(password));
        WWW www = new WWW(NameServer + "login.php", form);
        yield return www;
        if (!String.IsNullOrEmpty(www.error))
        {
            LoginInterface.instance.Feedback.color = Color.red;
            LoginInterface.instance.Feedback.text = "Error:\n" + www.error;
            yield break;
        }

        string result = www.text;
        // "incorrect" is tested before "success", so a reply containing both counts as a failure.
        // A reply with neither leaves "Authenticating..." on screen.
        if (result.Contains("incorrect"))
        {
            LoginInterface.instance.Feedback.color = Color.red;
            LoginInterface.instance.Feedback.text = "Incorrect Credentials";
            yield break;
        }
        else if(result.Contains("success"))
        {
            LoginInterface.instance.Feedback.color = Color.white;
            LoginInterface.instance.Feedback.text = "Success!";
            yield return new WaitForSeconds(0.2f);
            LoginInterface.instance.Feedback.text = "Gathering User Data";
            // The same reply text is split by ParseAccountData, which also renames the Photon
            // player.
            AccountUtility.ParseAccountData(MyAccount, result);
            // Saved so LoginInterface can prefill the username on the next launch; the password is
            // stored only as its hash.
            PlayerPrefs.SetString("username", MyAccount.username);
            PlayerPrefs.SetString("password", Encryption.Hash(password));
            yield return new WaitForSeconds(0.2f);
            UIHandler.instance.LoginInterface.SetActive(false);
            UIHandler.instance.UserInfoAndRegionSelect.SetActive(true);
            WelcomeWindowBehaviour.instance.SetUserInfo(MyAccount.username, MyAccount.experience, MyAccount.level);
        }
    }

    public void PushProgress()
    {
        // GenerateGuest sets no token, so nothing is sent for guests.
        if (!MyAccount.IsGuest)
        {
            StartCoroutine(_PushProgress());
        }
    }

    private IEnumerator _PushProgress()
    {
        WWWForm form = new WWWForm();
        form.AddField("token", MyAccount.token);
        form.AddField("level", MyAccount.level);
        // Invariant culture keeps a dot decimal, for example 12.5 rather than 12,5, which matches
        // the parse in ParseAccountData.
        form.AddField("exp", MyAccount.experience.ToString(System.Globalization.CultureInfo.InvariantCulture));
        form.AddField("kills", MyAccount.kills);
        form.AddField("deaths", MyAccount.deaths);

        WWW www = new WWW(NameServer + "push.php", form);
        yield return www;
        // A failed upload gives no feedback and is not retried.
        if (!String.IsNullOrEmpty(www.error))
        {
            yield break;
        }
      
    }
    /// <summary>
    /// Nothing here starts this enumerator, so a caller must run it with StartCoroutine or no
    /// request is made. A non-numeric reply makes Int32.Parse throw and leaves PositionInRanking
    /// unchanged.
    /// </summary>
    public IEnumerator _GetPositionInRanking()
    {
        if (!MyAccount.IsGuest)
        {
            WWWForm form = new WWWForm();
            form.AddField("username", MyAccount.username);
            WWW www = new WWW(NameServer + "getposition.php", form);
            yield return www;
            if (!String.IsNullOrEmpty(www.error))
            {
                yield break;
            }
            MyAccount.PositionInRanking = Int32.Parse(www.text);
        }
    }
    public void GetBestPlayers()
    {
        StartCoroutine(_GetBestPlayers());
    }
    public IEnumerator _GetBestPlayers()
    {
    
      WWW www = new WWW(NameServer + "getbest.php");
        yield return www;
        if (!String.IsNullOrEmpty(www.error))
        {
            yield break;
        }
        // Records end with a '|' separator, so the last piece is dropped:
        // "1;5;Ann;9;2|2;4;Bob;7;3|" gives two accounts.
        string[] split = www.text.Split('|');
        List<Account> accounts = new List<Account>();
        for(int i=0; i < split.Length-1; i++)
        {
            Account account = new Account();
            AccountUtility.ParseRankingData(account, split[i]);
            accounts.Add(account);
        }
        // On a network error this call is skipped, so the lobby receives no new list.
        LobbyInterface.instance.FeedRanking(accounts.ToArray());
    }
    public void GetWorstPlayers()
    {
        StartCoroutine(_GetWorstPlayers());
    }
    public IEnumerator _GetWorstPlayers()
    {

        WWW www = new WWW(NameServer + "getworst.php");
        yield return www;
        if (!String.IsNullOrEmpty(www.error))
        {
            yield break;
        }
        // Uses the same record format and the same trailing-separator handling as _GetBestPlayers;
        // only the endpoint differs.
        string[] split = www.text.Split('|');
        List<Account> accounts = new List<Account>();
        for (int i = 0; i < split.Length-1; i++)
        {
            Account account = new Account();
            AccountUtility.ParseRankingData(account, split[i]);
            accounts.Add(account);
        }
        LobbyInterface.instance.FeedRanking(accounts.ToArray());
    }
}
