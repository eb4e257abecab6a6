// The start: the engine's part of launching the game. Registers the scenes the code loads, starts the game
// server stand-in, points the settings at this machine, loads the first scene and runs the frame loop,
// reading typed lines from standard input as the screen's touches.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;

public static class Program
{
	static readonly string[] Scenes = KartDefine.STAGE_SCNE_NAME;
	public static GameServerHost Server;

	public static void Main(string[] args)
	{
		Setup(args);
		try { Run(Console.In, Console.Out); }
		finally { if (Server != null) Server.Stop(); }
	}

	/// <summary>Settings (NAME=VALUE arguments, else the environment), the game server, the scenes, the first scene.</summary>
	public static void Setup(string[] args)
	{
		foreach (string a in args.Where(a => a.Contains("=")))
			Environment.SetEnvironmentVariable(a.Substring(0, a.IndexOf('=')), a.Substring(a.IndexOf('=') + 1));
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER_HOST")))
			Environment.SetEnvironmentVariable("GAME_SERVER_HOST", "127.0.0.1");
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER_PORT")))
		{
			Server = GameServerHost.Start(0);
			Environment.SetEnvironmentVariable("GAME_SERVER_PORT", Server.Port.ToString());
		}
		string host = Environment.GetEnvironmentVariable("GAME_SERVER_HOST"), port = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
		Latency.ipToPing = host;
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_HTTP_ROOT")))
		{
			// The web root served here lists the game server that these settings name.
			string src = new Uri(AndroidJavaPlugin.getHttpIp()).LocalPath, web = Path.GetFullPath(Path.Combine(EngineLoop.DataPath, "webroot"));
			foreach (string f in Directory.GetFiles(src, "*", SearchOption.AllDirectories))
			{
				string to = Path.Combine(web, Path.GetRelativePath(src, f));
				Directory.CreateDirectory(Path.GetDirectoryName(to));
				if (Path.GetFileName(f) != "ServerDefinition.xml") File.Copy(f, to, true);
				else File.WriteAllText(to, Regex.Replace(Regex.Replace(File.ReadAllText(f), "<Ip>[^<]*</Ip>", "<Ip>" + host + "</Ip>"), "<Port>[^<]*</Port>", "<Port>" + port + "</Port>"));
			}
			Environment.SetEnvironmentVariable("GAME_HTTP_ROOT", new Uri(web + "/").AbsoluteUri);
		}

		EngineLoop.RegisterScene(Scenes[(int)StageType.NONE], () =>
		{
			new GameObject("InitScene").AddComponent<InitScene>();
			new GameObject("backImg").AddComponent<AutoSprite>();
			new GameObject("PushMe").AddComponent<SpriteText>();
			// The persistent object the native layer sends its messages to (the social login's answers too), and the debug overlays (ping, version).
			new GameObject("NativeHelper").AddComponent<NativeHelper>().gameObject.AddComponent<FBCallback>();
			AndroidJavaPlugin.ReportLocale();
			GameObject latency = new GameObject("Latency"), version = new GameObject("UtilVersion");
			latency.AddComponent<GUIText>();
			latency.AddComponent<Latency>();
			version.AddComponent<GUIText>();
			version.AddComponent<UtilVersion>();
		});
		EngineLoop.RegisterScene("track_eula", () => new GameObject("stage").AddComponent<EULAScene>());
		EngineLoop.RegisterScene(Scenes[(int)StageType.MAIN], () =>
		{
			GameObject stage = new GameObject("stage");
			MenuScene menu = stage.AddComponent<MenuScene>();
			menu.goLoginRegist = stage;
			menu.nxmpLoginRegist = stage.AddComponent<NXMPLoginRegs>();
			menu.ui_server = (GameObject)Resources.Load("Prefabs/default/controller/ui_server");
			menu.nickName = (GameObject)Resources.Load("Prefabs/default/controller/comp_ridername");
			new GameObject("MENU").AddComponent<MENUScript>();
			// The menu's cameras, one a layer of its screens; the speed champion's rank badge shakes the 3rd and 5th (RankNum).
			for (int i = 0; i < 5; i++) new GameObject("Camera" + i).AddComponent<Camera>();
		});
		foreach (StageType s in new[] { StageType.GAME, StageType.GAME_WIFI })
			EngineLoop.RegisterScene(Scenes[(int)s], () =>
			{
				new GameObject("stage").AddComponent<GameStage>();
				new GameObject("Course").AddComponent<GoCourse>();
				// The track's objects: item boxes, a booster zone and an AI speed zone along the lap.
				UnityEngine.Object.Instantiate(Resources.Load("Prefabs/track"));
				GameObject cam = new GameObject("Main Camera");
				cam.AddComponent<Camera>();
				cam.AddComponent<CameraManager>();
				// The race result popup waits hidden under GUIResult, which the race's SHOW_RESULT shows; one that shows
				// the server's answer to the race (a mission's, a speed champion's, a sent challenge's) opens once that answer is in (GameStage).
				GameObject result = new GameObject("GUIResult");
				result.AddComponent<GUIResult>();
				bool mission = KartManager.Instance.parameter_.gameType_ == GameType.MISSION;
				if (GameStage.ResultAnswer(KartManager.Instance.parameter_.gameType_) == 0)
				{
					GameObject popup = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/default/controller/popup_result"));
					popup.transform.parent = result.transform;
					popup.SetActive(false);
				}
				// The race display: a mission's time left, an item race's item slot, lap, ranks, speed, map and the panel of the chosen controls.
				if (mission) UnityEngine.Object.Instantiate(Resources.Load("Prefabs/default/controller/ingame_timer"));
				if (KartManager.Instance.parameter_.gameMode_ == GameMode.ITEM_MODE) UnityEngine.Object.Instantiate(Resources.Load("Prefabs/default/controller/comp_itemSlot"));
				foreach (string hud in new[] { "ingame_lapInfo", "ingame_ranking", "comp_speedgun", "comp_minimap", "gamePanelController" + "ABC"[Mathf.Clamp(KartOptions.Instance.Controller, 0, 2)] })
					UnityEngine.Object.Instantiate(Resources.Load("Prefabs/default/controller/" + hud));
			});
		EngineLoop.RegisterScene(Scenes[(int)StageType.LOADING_GAME], () =>
		{
			GameObject root = new GameObject("loading");
			// The tip's labels, and the mission's that a mission race's loading fills.
			foreach (string label in new[] { "gametip_text", "explain_text", "mission_Title_text", "mission_explainTitle_text", "mission_explain_text",
				"mission_rewardTitle_text", "mission_item1_text", "mission_item2_text", "mission_item3_text", "mission_item4_text" })
				new GameObject(label).AddComponent<SpriteText>().transform.parent = root.transform;
			new GameObject("_script").AddComponent<GameLoadingStage>().transform.parent = root.transform;
		});
		EngineLoop.LoadScene(Scenes[(int)StageType.NONE]);
	}

	/// <summary>Reads typed lines as touches, running a frame after each; at the end of input the game quits.</summary>
	public static void Run(TextReader input, TextWriter output)
	{
		string line;
		while (!EngineLoop.QuitRequested && (line = input.ReadLine()) != null)
		{
			string[] w = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			int frames = 1;
			try { Command(w, output, ref frames); }
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { output.WriteLine("? " + line); }
			for (int i = 0; i < frames && !EngineLoop.QuitRequested; i++) Frame();
		}
		Application.Quit();
	}

	static void Command(string[] w, TextWriter output, ref int frames)
	{
		switch (w[0])
		{
			case "tap":
				if (w.Length == 1) EngineLoop.Touch();
				else if (Find<AutoSpriteControlBase>(w[1], w.Length > 2 ? int.Parse(w[2]) : 1) is AutoSpriteControlBase c) c.Tap();
				else output.WriteLine("no control " + w[1]);
				break;
			case "type":
				if (Find<UITextField>(w[1]) is UITextField f) f.Text = w.Length > 2 ? w[2] : "";
				else output.WriteLine("no text field " + w[1]);
				break;
			case "drag":
				if (Find<UISlider>(w[1]) is UISlider slider) slider.Drag(float.Parse(w[2], System.Globalization.CultureInfo.InvariantCulture));
				else output.WriteLine("no slider " + w[1]);
				break;
			case "hold":
				string[] held = (w[1] + " " + w[2]).Split(' ');
				AutoSpriteControlBase[] hold = held.Take(held.Length - 1).Select(n => Find<AutoSpriteControlBase>(n)).ToArray();
				if (hold.Contains(null)) { output.WriteLine("no control " + held[Array.IndexOf(hold, null)]); break; }
				foreach (AutoSpriteControlBase h in hold) h.Press();
				for (int i = 0; i < int.Parse(held[held.Length - 1]) && !EngineLoop.QuitRequested; i++) Frame();
				foreach (AutoSpriteControlBase h in hold) h.Release();
				break;
			case "tilt": EngineLoop.Tilt(float.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture)); break;
			case "wait": frames = int.Parse(w[1]); break;
			case "show": Show(output); break;
			case "native": NXMPUnity.NXMPCallback.Send("NativeHelper", w[1], w.Length > 2 ? w[2] : ""); break;
			case "quit": Application.Quit(); break;
			default: output.WriteLine("commands: tap [NAME [N]], hold NAME [NAME...] N, drag NAME VALUE, type NAME TEXT, tilt X, wait N, show, native METHOD [ARG], quit"); break;
		}
	}

	/// <summary>One frame, with a little real time for the servers' replies.</summary>
	static void Frame()
	{
		EngineLoop.Step();
		Thread.Sleep(10);
	}

	static string PathOf(GameObject g) { return g.transform.parent == null ? g.name : PathOf(g.transform.parent.gameObject) + "/" + g.name; }

	/// <summary>The n-th active component of that type on an object of that name or path end.</summary>
	static T Find<T>(string name, int n = 1) where T : Component
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().Where(c => ("/" + PathOf(c.gameObject)).EndsWith("/" + name)).Skip(n - 1).FirstOrDefault();
	}

	/// <summary>The scene, then each active object that has a text (a sprite or GUI text) or a control, with its text.</summary>
	static void Show(TextWriter output)
	{
		output.WriteLine("scene " + Application.loadedLevelName);
		foreach (GameObject g in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>())
		{
			SpriteText st = g.GetComponent<SpriteText>();
			AutoSpriteControlBase c = g.GetComponent<AutoSpriteControlBase>();
			GUIText gt = g.GetComponent<GUIText>();
			if (st != null) output.WriteLine(PathOf(g) + ": \"" + st.Text + "\"");
			else if (gt != null) output.WriteLine(PathOf(g) + ": \"" + gt.text + "\"");
			else if (c != null) output.WriteLine(PathOf(g) + " [" + c.GetType().Name + "]: \"" + c.Text + "\"");
		}
	}
}
