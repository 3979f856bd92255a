// The host's part that Unity plays, in place of the scene files: it builds the Splash, Start and
// main scenes in code on the engine stand-in, with the references that the inspector would set,
// the buttons' clicks and the animation events, then plays them from typed commands, one a line,
// and prints the texts on screen when they change, looking twice a second while it waits.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Host {

	const string help = "commands: press PATH, escape, click PATH, type TEXT, wait SECONDS, show";
	static Dictionary<GameObject, Action> clicks = new Dictionary<GameObject, Action>();
	static string screen = "";

	static void Main() {
		Register();
		Console.WriteLine(help);
		Engine.Load("Splash");
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) Run(line);
	}

	public static void Register() {
		Engine.scenes["Splash"] = Splash;
		Engine.scenes["Start"] = StartMenu;
		Engine.scenes["main"] = MainScene;
	}

	// One command, then one frame, or as many as the seconds to wait take.
	public static void Run(string line) {
		var words = line.Trim().Split(' ', 2);
		var arg = words.Length > 1 ? words[1] : "";
		switch (words[0]) {
			case "press": Press(arg); break;
			case "escape": Engine.keys.Add(KeyCode.Escape); break;
			case "click":
				var target = GameObject.Find(arg);
				if (target != null) Engine.Send(target, "OnMouseDown");
				break;
			case "type":
				var input = GameObject.Find("Canvas/FeedbackPage/Input/Text");
				if (input != null) {
					input.GetComponent<Text>().text = arg;
					Press("Canvas/FeedbackPage/Send");
				}
				break;
			case "wait":
				for (int i = 1; i < Math.Round(float.Parse(arg) / Time.deltaTime); i++) {
					Engine.Frame();
					if (i % 30 == 0) Show();
				}
				break;
			case "show": screen = ""; break;
			default: Console.WriteLine(help); return;
		}
		Engine.Frame();
		Show();
	}

	// A button takes a click only where it is shown and enabled.
	static void Press(string path) {
		var go = GameObject.Find(path);
		if (go?.GetComponent<Button>()?.enabled == true) clicks[go]();
	}

	static void Show() {
		var text = new StringBuilder();
		foreach (var root in Engine.roots) Texts(root, root.name, text);
		if (text.ToString() == screen) return;
		screen = text.ToString();
		Console.Write("--- " + Engine.scene + " ---\n" + screen);
	}

	// Each shown text with its path, and its colour where one was set.
	static void Texts(GameObject go, string path, StringBuilder text) {
		if (!go.activeSelf) return;
		string shown = null;
		Color color = default;
		if (go.GetComponent<Text>() is Text label && label.enabled) {
			shown = label.text;
			color = label.color;
		}
		if (go.GetComponent<TextMesh>() is TextMesh mesh) {
			shown = mesh.text;
			color = mesh.color;
		}
		if (shown != null) text.Append(path + ": " + shown.Replace("\n", "\\n") + (color.Equals(default(Color)) ? "" : " " + color) + "\n");
		foreach (var child in go.transform.children) Texts(child.gameObject, path + "/" + child.gameObject.name, text);
	}

	// Makes the object at the path, and the parents it lacks.
	static GameObject Make(string path) {
		int cut = path.LastIndexOf('/');
		var go = new GameObject(path.Substring(cut + 1));
		if (cut > 0) go.transform.parent = (GameObject.Find(path.Substring(0, cut)) ?? Make(path.Substring(0, cut))).transform;
		return go;
	}

	static Text Label(string path, string text) {
		var label = Make(path).AddComponent<Text>();
		label.text = text;
		return label;
	}

	static GameObject MakeButton(string path, string text, Action click) {
		var go = Make(path);
		go.AddComponent<Button>();
		clicks[go] = click;
		Label(path + "/Text", text);
		return go;
	}

	static void Splash() {
		var splash = Make("Splash");
		splash.AddComponent<Animator>().events["Entry"] = new[] { "LoadLevel" };
		splash.AddComponent<SplashScene>();
	}

	// What the Start and main scenes share: the sounds, the topic with its two options, the leave
	// popup and the loading page, whose animator it returns.
	static Animator Common(Action<int> pick, string topic, string optionA, string optionB) {
		clicks.Clear();
		Make("AudioSource").AddComponent<AudioSource>();
		Make("AudioSource/BGM").AddComponent<AudioSource>();
		GameObject.Find("AudioSource").AddComponent<SEngine>();
		Label("Canvas/Msg/Topic", topic);
		MakeButton("Canvas/ButtonA", optionA, () => pick(0));
		Label("Canvas/ButtonA/Percentage/Text", "0.0");
		MakeButton("Canvas/ButtonB", optionB, () => pick(1));
		Label("Canvas/ButtonB/Percentage/Text", "0.0");
		var leave = Make("Canvas/Popout").AddComponent<LeaveGame>();
		leave.Confirm = Make("Canvas/Popout/Confirm");
		Label("Canvas/Popout/Confirm/Text", "確定要離開嗎？");
		MakeButton("Canvas/Popout/Confirm/Leave", "離開", leave.Leave);
		MakeButton("Canvas/Popout/Confirm/Stay", "留下", leave.Stay);
		leave.Confirm.SetActive(false);
		return Make("Canvas/Loading").AddComponent<Animator>();
	}

	static void StartMenu() {
		var loading = Common(i => GameObject.Find("Canvas").GetComponent<StartScene>().BtnClicked(), "準備好了嗎？", "好了！", "開始吧！");
		loading.events["SlideIn"] = new[] { "SlideInSound", "LoadLevel" };
		GameObject.Find("Canvas").AddComponent<StartScene>();
		loading.gameObject.AddComponent<StartLoading>();

		var popout = Make("Canvas/Disconnection").AddComponent<DisconnectionPopout>();
		Label("Canvas/Disconnection/Text", "無法連線");
		MakeButton("Canvas/Disconnection/Reconnect", "重新連線", popout.Reconnect);
		var check = Make("Canvas/Version").AddComponent<verchk>();
		check.word = Label("Canvas/Version/Text", "檢查版本中...");
		check.DisconPopout = popout.gameObject;

		for (int i = 0; i < 3; i++) Make("Canvas/ParaGroup/Paranorm" + i).AddComponent<Animator>();
		GameObject.Find("Canvas/ParaGroup").AddComponent<ParaPeek>();
		var flyer = Make("Canvas/ParaGroup/Flyer");
		flyer.transform.position = new Vector3(303.1f, 224.0f, 0.0f);
		flyer.AddComponent<ParanormMove>();
		// The figure that the spawner copies is a prefab, outside the scene.
		var prefab = new GameObject("Paranorm");
		prefab.AddComponent<ParanormMove2>();
		Engine.roots.Remove(prefab);
		var spawner = Make("Canvas/Spawner").AddComponent<InstantiateParanorm>();
		spawner.Paranorm = prefab;
		spawner.SEn = GameObject.Find("AudioSource").GetComponent<SEngine>();

		var fps = Label("Canvas/FPS", "");
		fps.gameObject.AddComponent<FPS_UGUI>().tt = fps;
		Make("Canvas/FB").AddComponent<FBCollider>();
	}

	static void MainScene() {
		var loading = Common(i => GameObject.Find("Canvas").GetComponent<DBController>().Survey(i), "", "", "");
		loading.events["SlideOut"] = new[] { "SlideOutSound" };
		loading.events["SlideIn"] = new[] { "SlideInSound", "LoadLevel" };
		loading.events["FastSlide"] = new[] { "SlideInSound", "ChangeTopic", "SlideOutSound" };
		// The options take picks once the questions have arrived.
		GameObject.Find("Canvas/ButtonA").GetComponent<Button>().enabled = GameObject.Find("Canvas/ButtonB").GetComponent<Button>().enabled = false;
		Label("Canvas/Msg/Asker", "");
		MakeButton("Canvas/Msg/Next", "下一題", () => loading.GetComponent<LoadingPage>().FastSlide());

		Label("Canvas/FeedbackPage/Title", "請輸入你想調查的問題");
		var input = Label("Canvas/FeedbackPage/Input/Text", "");
		var mesh = Make("Canvas/FeedbackPage/Mesh");
		mesh.AddComponent<TextMesh>();
		var feedback = mesh.AddComponent<UITestMesh>();
		feedback.newlinecharnum = 4;
		MakeButton("Canvas/FeedbackPage/Send", "送出", () => feedback.inputStr(input));
		Label("Canvas/Uploading/Text", "調查結果上傳中...");

		GameObject.Find("Canvas").AddComponent<DBController>();
		loading.gameObject.AddComponent<LoadingPage>();
	}
}
