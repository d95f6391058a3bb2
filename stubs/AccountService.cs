// Stands in for the game's account web service (sign-in and ranking): HTTP on a loopback port, accounts in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;

/// <summary>
/// Serves accounts over HTTP on a free loopback port, keeping them in memory. Start takes a port
/// from a probe listener and answers each request on its own task, under a lock on the account
/// list. Registration, login, stat push, rank position and top or bottom ten lists are selected by
/// the page name after "/service/".
/// </summary>
public class AccountService
{
	class Account
	{
		public string username, password, token = Guid.NewGuid().ToString("N");
		public int level = 1, kills, deaths;
		public float experience;
	}
	HttpListener listener = new HttpListener();
	List<Account> accounts = new List<Account>();
	public string Address;

	public static AccountService Start()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		AccountService service = new AccountService { Address = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/service/" };
		probe.Stop();
		service.listener.Prefixes.Add(service.Address);
		service.listener.Start();
		_ = service.Listen();
		return service;
	}
	public void Stop()
	{
		listener.Close();
	}
	async Task Listen()
	{
		while (true)
		{
			HttpListenerContext context = await listener.GetContextAsync();
			_ = Task.Run(() => Answer(context));
		}
	}
	void Answer(HttpListenerContext context)
	{
		var form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
		string page = context.Request.Url.AbsolutePath.Substring(9), text = "";
		lock (accounts)
		{
			List<Account> ranking = accounts.OrderByDescending(a => a.level).ThenByDescending(a => a.experience).ThenByDescending(a => a.kills).ToList();
			Account account = accounts.Find(a => a.username == form["username"]);
			if (page == "register.php")
			{
				if (form["username"] == null || form["password"] == null)
				{
					text = "Error: missing username or password.";
				}
				else if (account != null)
				{
					text = "Username already used.";
				}
				else
				{
					accounts.Add(new Account { username = form["username"], password = form["password"] });
					text = "Registered Successfully";
				}
			}
			else if (page == "login.php")
			{
				text = account == null || account.password != form["password"] ? "Username or password incorrect." :
					FormattableString.Invariant($"success;{account.token};{account.username};{account.level};{account.experience};{account.kills};{account.deaths}");
			}
			else if (page == "push.php" && (account = accounts.Find(a => a.token == form["token"])) != null)
			{
				account.level = int.Parse(form["level"], CultureInfo.InvariantCulture);
				account.experience = float.Parse(form["exp"], CultureInfo.InvariantCulture);
				account.kills = int.Parse(form["kills"], CultureInfo.InvariantCulture);
				account.deaths = int.Parse(form["deaths"], CultureInfo.InvariantCulture);
			}
			else if (page == "getposition.php")
			{
				text = FormattableString.Invariant($"{ranking.IndexOf(account) + 1}");
			}
			else if (page == "getbest.php" || page == "getworst.php")
			{
				IEnumerable<int> places = Enumerable.Range(0, ranking.Count);
				foreach (int i in (page == "getbest.php" ? places : places.Reverse()).Take(10))
				{
					text += FormattableString.Invariant($"{i + 1};{ranking[i].level};{ranking[i].username};{ranking[i].kills};{ranking[i].deaths}|");
				}
			}
			else if (page != "")
			{
				context.Response.StatusCode = 404;
			}
		}
		context.Response.Close(Encoding.UTF8.GetBytes(text), false);
	}
}
