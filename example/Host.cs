// The host's part of the start: the player loop, the commands a player types, and the scenes it loads.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the game headlessly and drives it from typed commands. Start resets the engine, takes the
/// account service address from AUTH_SERVICE or starts a local AccountService, registers the prefab
/// builder and scenes, loads "Main" and steps one frame. Main reads console lines on a background
/// thread into a queue; its loop runs a waiting line through Command, or steps a frame when none is
/// waiting. Frame advances the engine by 1/60 s and, when RealTime is set, sleeps to hold about 60
/// frames per second. Command splits a line into words, acts on the named object or input, then
/// steps a frame, except after show or an unknown command.
/// </summary>
public static class Host
{
	public static string AuthAddress;
	static AccountService service;
	static Stopwatch clock = Stopwatch.StartNew();
	static double next;

	public static void Main()
	{
		Engine.RealTime = true;
		Start();
		Console.WriteLine("Account service: " + AuthAddress);
		var lines = new BlockingCollection<string>();
		new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null) lines.Add(line);
			// Once input ends, IsCompleted turns true as soon as the queue is drained, and the
			// loop exits.
			lines.CompleteAdding();
		}) { IsBackground = true }.Start();
		while (!lines.IsCompleted)
		{
			string line;
			if (!lines.TryTake(out line)) Frame();
			else
			{
				// A failing command is printed and the loop goes on.
				try { Command(line); }
				catch (Exception e) { Engine.Print(e.GetType().Name + ": " + e.Message); }
			}
		}
		service?.Stop();
	}

	public static void Start()
	{
		// With invariant culture on every thread, numbers are parsed and printed with a dot.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.Reset();
		AuthAddress = Environment.GetEnvironmentVariable("AUTH_SERVICE");
		if (string.IsNullOrEmpty(AuthAddress))
		{
			// Start can run more than once in a process, as each World test does, so an earlier
			// service is stopped first.
			service?.Stop();
			service = AccountService.Start();
			AuthAddress = service.Address;
		}
		Engine.Build(Prefabs.Build);
		Engine.RegisterScene("Main", MainScene.Build);
		Engine.RegisterScene("Harbor", MapScene.Build);
		Engine.RegisterScene("Desert", MapScene.Build);
		Application.LoadLevel("Main");
		Frame();
		garter.I.protection();
	}

	public static void Frame()
	{
		Engine.Step(1 / 60f);
		if (!Engine.RealTime) return;
		// The target time moves 16.7 ms per frame but never below 100 ms behind now. With next at
		// 1000 and a stall to 1500, next becomes 1400, so the next few frames run without sleeping
		// and then pacing resumes.
		next = Math.Max(next + 1000 / 60.0, clock.Elapsed.TotalMilliseconds - 100);
		int wait = (int)(next - clock.Elapsed.TotalMilliseconds);
		if (wait > 0) Thread.Sleep(wait);
	}

	public static void Frames(float seconds)
	{
		// Example: 0.5 s gives 30 frames; 0, or a last word that is not a number, still gives 1.
		for (int i = Math.Max(1, (int)Math.Round(seconds * 60)); i > 0; i--) Frame();
	}

	public static GameObject Find(string name) => GameObject.Find(name);

	public static void Command(string line)
	{
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		string rest = w.Length > 1 ? line.Trim().Substring(line.Trim().IndexOf(' ') + 1) : "";
		float last;
		// last is 0 when the last word is not a number.
		float.TryParse(w.Last(), NumberStyles.Float, CultureInfo.InvariantCulture, out last);
		GameObject go = w.Length > 1 ? Find(w[1]) : null;
		switch (w[0])
		{
			case "click":
				if (go == null) break;
				// An object with a collider and no click handler, such as the demo wall, gets a
				// mouse-down at its collider centre as seen through the main camera.
				if (go.GetComponent<Collider>() != null && go.GetComponent<UnityEngine.EventSystems.IPointerClickHandler>() == null)
				{
					Input.mousePosition = Camera.main.WorldToScreenPoint(go.GetComponent<Collider>().bounds.center);
					Engine.MouseDown(go);
				}
				else Engine.Click(go);
				break;
			case "set":
				if (go == null) break;
				// The value is all text after the object name: "set Name Bob Smith" gives "Bob
				// Smith".
				string value = rest.Substring(w[1].Length).Trim();
				if (go.GetComponent<InputField>() != null) go.GetComponent<InputField>().text = value;
				if (go.GetComponent<Slider>() != null)
				{
					go.GetComponent<Slider>().value = last;
					Engine.Click(go);
				}
				break;
			case "key":
				Input.Press(Input.Parse(rest));
				break;
			case "hold":
				// The key name is the words between the command and the final number: "hold Left
				// Shift 0.5" holds "Left Shift" for 30 frames.
				KeyCode key = Input.Parse(string.Join(" ", w.Skip(1).Take(w.Length - 2)));
				Input.Hold(key, true);
				Frames(last);
				Input.Hold(key, false);
				break;
			case "mouse":
				int button = int.Parse(w[1]);
				if (w.Length < 3) Input.PressMouse(button);
				else
				{
					Input.HoldMouse(button, true);
					Frames(last);
					Input.HoldMouse(button, false);
				}
				break;
			case "axis":
				Input.SetAxis(string.Join(" ", w.Skip(1).Take(w.Length - 2)), last);
				break;
			case "wait":
				Frames(last);
				break;
			case "send":
				if (go == null) break;
				int number;
				// A fourth word that parses as an int is sent as a number; otherwise the text from
				// that word on is sent as a string, and with fewer than four words, null.
				object arg = w.Length < 4 ? null : int.TryParse(w[3], out number) ? (object)number : rest.Substring(rest.IndexOf(w[3]));
				go.SendMessage(w[2], arg);
				break;
			case "peer":
				MapScene.AddPeer(w[1], w[2]);
				break;
			case "show":
				Engine.ShowAll();
				// return skips the closing Frame.
				return;
			case "quit":
				service?.Stop();
				Environment.Exit(0);
				break;
			default:
				Engine.Print("Unknown command: " + w[0]);
				return;
		}
		Frame();
	}
}
