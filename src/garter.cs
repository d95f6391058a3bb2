using UnityEngine;
using UnityEngine.SceneManagement;

public class garter : MonoBehaviour
{

    private bool pirateVersion;
	public static bool contentLimitation = false;

	public bool PirateVersion()
    {
        return pirateVersion;
    }

    /// <summary>
    /// With hideCursor null the cursor is hidden exactly when focused; a value overrides that, so
    /// gameFocus(true, false) locks the cursor but shows it.
    /// </summary>
    public void gameFocus(bool focus, bool? hideCursor = null)
    {
		if (focus)
		{
			Cursor.lockState = CursorLockMode.Locked;
		}
		else
		{
			Cursor.lockState = CursorLockMode.None;
		}
		if (hideCursor != null)
		{
			Cursor.visible = !hideCursor.Value;
		}
		else
		{
			Cursor.visible = !focus;
		}

	}

	public void muteSounds(bool mute)
	{
		if (mute)
		{
			AudioListener.pause = true;
		}
		else
		{
			AudioListener.pause = false;
		}

	}

	public void pauseGame(bool pause)
	{
		if (pause)
		{
			// Resuming always sets the scale to 1, not to any earlier value.
			Time.timeScale = 0;
		}
		else
		{
			Time.timeScale = 1;
		}
		Debug.Log("ga__game paused? " + pause);
	}

	public void protection()
	{
        Debug.Log("ga__api version 0.1.2u");
        Application.ExternalEval("apiManager(3)");
        string fullUrl = Application.absoluteURL;
		// A URL without a slash skips the host check.
		if(fullUrl.IndexOf("/") != -1)
		{
			string host = new System.Uri(fullUrl).Host;
			string[] parts = host.Split('.');
			int count = parts.Length;
			// Keeps only the last two host labels, so x.y.z yields y.z.
			string withoutSubdomains = parts[count - 2] + "." + parts[count - 1];
			if (withoutSubdomains != "dorvarix.com" && withoutSubdomains != "gardera.com" && withoutSubdomains != ".localhost")
			{
				pirateVersion = true;
				Application.OpenURL("http://www.dorvarix.com/en");
				SceneManager.LoadScene(0);
			}
		}
	}

	public void callAd(int num = 0)
	{
		string lockStateString = Cursor.lockState.ToString();

		// The code is three digits: num+1, then 1 if locked else 0, then 1 if visible; num 0 with
		// a locked, hidden cursor gives 110.
		int typeDigit = num + 1;
		int lockedDigit = 0;
		int visibleDigit = 0;
		if(lockStateString == "None")
		{
			lockedDigit = 0;
		}
		else if (lockStateString == "Locked")
		{
			lockedDigit = 1;
		}
		else
		{
			// Reached for any other lock state; lockedDigit stays 0.
			Debug.LogErrorFormat("ga__!!! unspecific type of adCall !!! Select 0 for automatic selection, 1 for Singleplayer mode, 2 for multiplayer code");
		}

		if (Cursor.visible)
		{
			visibleDigit = 1;
		}
		else
		{
			visibleDigit = 0;
		}
		string code = typeDigit.ToString() + lockedDigit.ToString() + visibleDigit.ToString();
		

		Debug.Log("ga_ad call: "+num);
		
		// The code goes to the page function as an unquoted number.
		Application.ExternalEval("midrollSurprise (" + code + ")");
	}

	public void apiMnger(int num)
	{
		/*
		{
			0 - mute sounds
			1 - unmute sounds
			2 - pause game
			3 - play game
			4 - game focus
			5 - game no focus
			6 - game focus, cursor visible
			7 - content limitation
		}
		*/
		switch (num)
		{
			case 0:
				muteSounds(true);
				break;
			case 1:
				muteSounds(false);
				break;
			case 2:
				pauseGame(true);
				break;
			case 3:
				pauseGame(false);
				break;
			case 4:
				gameFocus(true);
				break;
			case 5:
				gameFocus(false);
				break;
			case 6:
				gameFocus(true, false);
				break;
			case 7:
				// Only sets the static flag; nothing here clears it.
				contentLimitation = true;
				break;

			default:
				Debug.Log("ga__!!! unspecific command for Api Manager !!!");
				break;
		}
	}

	private static garter _g;
    public static garter I
    {
        get
        {
            // Searches the scene on each access, replacing the cached _g; the prefab is
            // instantiated only when no instance exists.
            _g = FindObjectOfType<garter>();
            if (_g == null)
            {
                Debug.Log("ga__gardera_api loaded automatically");
                _g = Instantiate(Resources.Load<garter>("garter_api"));
                if (_g == null)
                {
                    Debug.LogErrorFormat("garter_api prefab is not in a Resources folder.");
                }
                // Keeps the instance across scene loads, including the reload protection triggers.
                DontDestroyOnLoad(_g.gameObject);
                _g.name = "GardeRa_api";
            }
            return _g;
        }
    }
}
