/*
 * Runs the game's scenes through Host's typed commands against local quiz servers, then checks
 * what the scenes hold and what was printed. The static constructor starts the servers, sends all
 * console output into one shared log and registers the scenes. Each test calls Play first, which
 * routes web requests to a chosen port, resets the shared settings and clears the log. After that,
 * Run plays commands frame by frame, and Text and Count read the results. Engine, the proxy, the
 * environment and the log are all static, so tests run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's scenes through its typed commands, against server stand-ins that
// it starts on this machine, and reads what the game printed and shows.
public class GameTests {

	/// <summary>
	/// No server is started on port 1, so a game played through that proxy gets no reply.
	/// </summary>
	const int server = 18080, outdated = 18081, uploads = 18082, longer = 18083, nothing = 1;
	/// <summary>
	/// Debug.Log writes to Console, so after SetOut every line the game prints lands here, and
	/// Count searches it.
	/// </summary>
	static readonly StringWriter log = new StringWriter();

	static GameTests() {
		// Twenty questions that all stand at 3 votes to 5.
		var questions = Path.GetTempFileName();
		// Each row fills the server's fields in order: id, topic, option 1 with 3 votes, option 2
		// with 5 votes, asker and date.
		File.WriteAllLines(questions, Enumerable.Range(1, 20).Select(i => i + "\tTopic " + i + "\tA" + i + "\t3\tB" + i + "\t5\tAsker " + i + "\t2016/05/01"));
		QuizServer.Start(server, Application.version, questions);
		// This server reports 1.10.0, which the game is expected to find newer than its own
		// version when the parts are compared one by one.
		QuizServer.Start(outdated, "1.10.0", questions);
		// A postback changes a server's counts in memory, so uploads takes the uploads and server
		// keeps every question at 3 votes to 5.
		QuizServer.Start(uploads, Application.version, questions);
		QuizServer.Start(longer, Application.version + ".1", questions);
		Console.SetOut(log);
		Host.Register();
	}

	static void Play(string scene, int port = server) {
		// Each WWW makes a new HttpClient, so this default proxy sends every game URL to the
		// chosen port, and the server reads the full URL from the request line.
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
		// Some tests set these variables or the time scale, and they would otherwise carry over
		// into the next test.
		Environment.SetEnvironmentVariable("ADS_NO_VIDEO", null);
		Environment.SetEnvironmentVariable("ADS_SKIP_VIDEO", null);
		Time.timeScale = 1f;
		log.GetStringBuilder().Clear();
		Engine.Load(scene);
		// A wait of N seconds plays round(N×60) frames: 0.1 gives 5 frames in the loop plus the
		// closing one, 6 in all, and the first of them runs each Start.
		Run("wait 0.1");
	}

	static void Run(params string[] lines) {
		foreach (var line in lines) Host.Run(line);
	}

	/// <summary>
	/// Find passes through active objects only, so this is null when the path is hidden or
	/// destroyed.
	/// </summary>
	static string Text(string path) {
		return GameObject.Find(path)?.GetComponent<Text>().text;
	}

	/// <summary>
	/// The escape lets texts containing '.', '?' or '/' match literally.
	/// </summary>
	static int Count(string printed) {
		return Regex.Matches(log.ToString(), Regex.Escape(printed)).Count;
	}

	/// <summary>
	/// Answers all twenty questions with option B, pressing Next after each one and waiting a
	/// second.
	/// </summary>
	static DBController Round() {
		for (int i = 0; i < 20; i++) Run("press Canvas/ButtonB", "press Canvas/Msg/Next", "wait 1");
		return GameObject.Find("Canvas").GetComponent<DBController>();
	}

	[Fact]
	public void SplashEndEventLoadsStart() {
		Play("Splash");
		Assert.Equal("Splash", Engine.scene);
		Run("wait 1");
		Assert.Equal("Start", Engine.scene);
	}

	[Fact]
	public void UpToDateVersionHidesTheChecker() {
		Play("Start");
		Assert.Null(GameObject.Find("Canvas/Version"));
		Assert.Null(GameObject.Find("Canvas/Disconnection"));
	}

	[Fact]
	public void OutdatedVersionComparesByPartAndOpensTheStore() {
		Play("Start", outdated);
		Assert.Equal("請更新至最新版本", Text("Canvas/Version/Text"));
		Run("wait 2.3");
		// Play and this wait add up to 144 frames, 2.4 seconds, and the next wait brings the total
		// to 2.7 seconds, so the store must open within that window.
		Assert.Equal(0, Count("OpenURL"));
		Run("wait 0.3");
		Assert.Equal(1, Count("OpenURL https://play.google.com/store/apps/details?id=com.SolraVia.selection"));
		// A server version with a part more than the game's is newer.
		Play("Start", longer);
		Assert.Equal("請更新至最新版本", Text("Canvas/Version/Text"));
	}

	[Fact]
	public void NoReplyShowsDisconnectionThenReconnectReloadsStart() {
		Play("Start", nothing);
		// The disconnection popup must appear between 9.9 and 10.2 seconds of game time; the clock
		// counts frames, so a blocking fetch does not move it.
		Run("wait 9.8");
		Assert.Null(GameObject.Find("Canvas/Disconnection"));
		Run("wait 0.3");
		Assert.Equal("無法連線", Text("Canvas/Disconnection/Text"));
		Run("press Canvas/Disconnection/Reconnect", "wait 0.1");
		// Engine.Load prints "scene Start", once for Play and once for the reload.
		Assert.Equal(2, Count("scene Start"));
		Assert.Null(GameObject.Find("Canvas/Disconnection"));
	}

	[Fact]
	public void StartScreenCountsUpThenSlidesIntoMain() {
		Play("Start");
		Assert.Equal(1, Count("banner YOUR_AD_UNIT_ID at Bottom shown"));
		Run("press Canvas/ButtonA");
		// The clips are named after their files, 0 to 7, so this counts clip index 3.
		Assert.Equal(1, Count("PlayOneShot 3"));
		Run("wait 1.3");
		float a = float.Parse(Text("Canvas/ButtonA/Percentage/Text")), b = float.Parse(Text("Canvas/ButtonB/Percentage/Text"));
		Assert.InRange(a, 43f, 57f);
		// Each text rounds its share to one decimal on its own, so the two may sum to 99.9 or 100.1.
		Assert.Equal(100f, a + b, 0.11f);
		Assert.Equal(1, Count("PlayOneShot 5"));
		Assert.Equal(0, Count("PlayOneShot 6"));
		Run("wait 0.5");
		Assert.Equal(1, Count("Loading animator: SlideIn"));
		Assert.True(GameObject.Find("AudioSource/BGM").GetComponent<AudioSource>().volume < 1f);
		Run("wait 1");
		Assert.Equal("main", Engine.scene);
	}

	[Fact]
	public void PickCountsOwnVoteAndNextShowsTheNextQuestion() {
		Play("main");
		var dbc = GameObject.Find("Canvas").GetComponent<DBController>();
		Assert.Equal(20, dbc.jlist.Count);
		Assert.Equal(dbc.jlist[0].Topic, Text("Canvas/Msg/Topic"));
		Run("press Canvas/ButtonA", "wait 1.5");
		// Picking A adds the player's own vote to 3 against 5: 4/9 gives 44.4 and 5/9 gives 55.6.
		Assert.Equal("44.4", Text("Canvas/ButtonA/Percentage/Text"));
		Assert.Equal("55.6", Text("Canvas/ButtonB/Percentage/Text"));
		Assert.Equal(new[] { dbc.jlist[0].id }, dbc.OptA);
		Run("press Canvas/ButtonB");
		// The question already took a pick, so pressing B adds nothing.
		Assert.Empty(dbc.OptB);
		Run("press Canvas/Msg/Next", "wait 1");
		Assert.Equal(1, Count("Loading animator: FastSlide"));
		Assert.Equal(dbc.jlist[1].Topic, Text("Canvas/Msg/Topic"));
		Assert.Equal(dbc.jlist[1].Option1, Text("Canvas/ButtonA/Text"));
	}

	[Fact]
	public void PickBeforeQuestionsArriveSlidesLoadingInAndRestarts() {
		Play("main", nothing);
		// Press clicks only an enabled button, so by now the scene has enabled ButtonA even though
		// no questions came.
		Run("press Canvas/ButtonA");
		Assert.Equal(1, Count("Loading animator: SlideIn"));
		Run("wait 1.1");
		Assert.Equal(2, Count("scene main"));
	}

	[Fact]
	public void NoThanksUploadsPicksThenNextStartsANewRound() {
		Play("main", uploads);
		var ids = Round().OptB.ToArray();
		Assert.Equal("有甚麼事情需要我們幫你統計的嗎？", Text("Canvas/Msg/Topic"));
		Assert.Equal("不用。", Text("Canvas/ButtonB/Text"));
		Run("press Canvas/ButtonB", "wait 0.1");
		Assert.Equal(2, Count("interstitial ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX shown"));
		Assert.Null(GameObject.Find("Canvas/Uploading"));
		Run("press Canvas/Msg/Next", "wait 1.2");
		Assert.Equal(2, Count("scene main"));
		var dbc = GameObject.Find("Canvas").GetComponent<DBController>();
		Assert.Equal(20, ids.Length);
		// Each id picked B is counted once more in its Count2, 5 to 6, when the reloaded scene
		// fetches again; Count1 keeps its 3.
		Assert.All(dbc.jlist, q => Assert.Equal(ids.Contains(q.id) ? "6" : "5", q.Count2));
		Assert.All(dbc.jlist, q => Assert.Equal("3", q.Count1));
	}

	[Fact]
	public void NoVideoRetriesFiveTimesThenSlidesLoadingIn() {
		Play("main", uploads);
		Round();
		Environment.SetEnvironmentVariable("ADS_NO_VIDEO", "1");
		Run("press Canvas/ButtonA", "wait 0.1");
		Assert.Equal("重新連線中...", Text("Canvas/Uploading/Text"));
		Run("wait 14.5");
		Assert.Equal(0, Count("Loading animator: SlideIn"));
		Run("wait 0.5");
		Assert.Equal(1, Count("Loading animator: SlideIn"));
		Assert.Null(GameObject.Find("Canvas/Uploading"));
	}

	[Fact]
	public void VideoOpensFeedbackPageWhoseTextBreaksEveryFourCharacters() {
		Play("main", uploads);
		Round();
		Run("press Canvas/ButtonA", "wait 0.1");
		Assert.Equal(1, Count("video rewardedVideo shown"));
		// With newlinecharnum 4, the ten letters break after every fourth one.
		Run("type abcdefghij");
		var mesh = GameObject.Find("Canvas/FeedbackPage/Mesh").GetComponent<TextMesh>();
		Assert.Equal("abcd\nefgh\nij", mesh.text);
		Assert.Equal(new Color(0f, 0f, 0f, 1f), mesh.color);
		// A skipped video opens the feedback page too.
		Play("main", uploads);
		Round();
		Environment.SetEnvironmentVariable("ADS_SKIP_VIDEO", "1");
		Run("press Canvas/ButtonA", "wait 0.1");
		Assert.NotNull(GameObject.Find("Canvas/FeedbackPage"));
	}

	[Fact]
	public void EscapeOpensLeavePopupOnceUntilStay() {
		Play("main");
		// Keys are cleared after each frame, so these are two separate presses; isLeaving stops
		// the second one.
		Run("escape", "escape");
		Assert.NotNull(GameObject.Find("Canvas/Popout/Confirm"));
		Assert.Equal(1, Count("try to popout"));
		Run("press Canvas/Popout/Confirm/Stay");
		Assert.Null(GameObject.Find("Canvas/Popout/Confirm"));
		Run("escape");
		Assert.Equal(2, Count("try to popout"));
		Run("press Canvas/Popout/Confirm/Leave");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void SoundEngineLoadsClipsInNameOrderAndPlaysByIndex() {
		Play("Start");
		var se = GameObject.Find("AudioSource").GetComponent<SEngine>();
		Assert.Equal(new[] { "0", "1", "2", "3", "4", "5", "6", "7" }, se.ses.Select(clip => clip.name));
		se.PlayOneShot(7);
		Assert.Equal(1, Count("PlayOneShot 7"));
	}

	[Fact]
	public void ParanormPeeksAndSpawnedFiguresDriftLeftUntilDestroyed() {
		Play("Start");
		Run("wait 9.8");
		Assert.Equal(0, Count("animator: Peek"));
		// Play and the waits add up to 10.1 seconds, and the peek has to come after 9.9; the click
		// sends OnMouseDown to the spawner.
		Run("wait 0.2", "click Canvas/Spawner");
		Assert.Equal(1, Count("animator: Peek"));
		Assert.Equal(1, Count("PlayOneShot 4"));
		var figure = GameObject.Find("Paranorm");
		Assert.Equal(0.3f, figure.transform.localScale.x, 0.001f);
		Assert.Equal(4.75f, figure.transform.position.x, 0.001f);
		Assert.Null(GameObject.Find("Canvas/ParaGroup/Flyer"));
		Run("wait 3.1");
		Assert.NotNull(GameObject.Find("Paranorm"));
		Run("wait 0.2");
		// The spawned figure must be gone between 3.1 and 3.3 seconds after it appears.
		Assert.Null(GameObject.Find("Paranorm"));
	}

	[Fact]
	public void FpsCounterShowsRateInItsColour() {
		Play("Start");
		var fps = GameObject.Find("Canvas/FPS").GetComponent<Text>();
		Run("wait 0.5");
		Assert.Equal("FPS: 60.00", fps.text);
		Assert.Equal(Color.green, fps.color);
		// Engine.time moves by deltaTime × timeScale, so the counter sees fewer frames per second:
		// 0.1 × 60 gives 6.
		Time.timeScale = 0.3f;
		Run("wait 1");
		Assert.Equal(Color.yellow, fps.color);
		Time.timeScale = 0.1f;
		Run("wait 1");
		Assert.Equal("FPS: 6.00", fps.text);
		Assert.Equal(Color.red, fps.color);
	}

	[Fact]
	public void FacebookLogoOpensThePage() {
		Play("Start");
		Run("click Canvas/FB");
		Assert.Equal(1, Count("OpenURL https://www.facebook.com/SamplePage.example/"));
	}
}
