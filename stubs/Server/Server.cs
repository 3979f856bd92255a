// Stand-in for the game's server (quiz-server.example and games.example), not the real one. It
// listens on 127.0.0.1 and answers the three URLs that the game fetches, which reach it through
// the game's http_proxy setting: survey (questions from a tab-separated file), postback (counts
// the picks) and surver (the version it was started with).
// Usage: Server [port] [version] [questions file]; the default file is questions.tsv beside it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;

public static class QuizServer {

	static readonly string[] fields = { "id", "Topic", "Option1", "Count1", "Option2", "Count2", "Asking", "Times" };
	// Chinese stays readable in the game's log.
	static readonly JsonSerializerOptions plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	static void Main(string[] args) {
		Start(args.Length > 0 ? int.Parse(args[0]) : 8080, args.Length > 1 ? args[1] : "1.2.0",
			args.Length > 2 ? args[2] : Path.Combine(AppContext.BaseDirectory, "questions.tsv"));
		Thread.Sleep(Timeout.Infinite);
	}

	// Serves on a thread of its own, so that a test can start it beside the game.
	public static void Start(int port, string version, string file) {
		var rows = File.ReadAllLines(file).Select(line => line.Split('\t')).ToList();
		var listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Console.WriteLine("server stand-in on 127.0.0.1:" + port + ", version " + version);
		new Thread(() => {
			while (true) {
				using (var client = listener.AcceptTcpClient()) {
					var stream = client.GetStream();
					var reader = new StreamReader(stream);
					var target = reader.ReadLine().Split(' ')[1];
					while (reader.ReadLine() is { Length: > 0 }) { }
					var body = Answer(new Uri(new Uri("http://localhost"), target), rows, version);
					var bytes = Encoding.UTF8.GetBytes(body ?? "");
					stream.Write(Encoding.ASCII.GetBytes((body == null ? "HTTP/1.1 404 Not Found" : "HTTP/1.1 200 OK")
						+ "\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n"));
					stream.Write(bytes);
				}
			}
		}) { IsBackground = true }.Start();
	}

	static string Answer(Uri uri, List<string[]> rows, string version) {
		// The query is "invoke-20.html" for twenty questions, or "3l7-null.html" for the picks.
		var query = uri.Query.TrimStart('?').Replace(".html", "").Split('-');
		if (uri.AbsolutePath.EndsWith("/surver/")) {
			return JsonSerializer.Serialize(new { ver = version });
		}
		if (uri.AbsolutePath.EndsWith("/survey/")) {
			var asked = rows.Take(int.Parse(query[1])).Select(row => fields.Zip(row).ToDictionary(p => p.First, p => p.Second));
			return JsonSerializer.Serialize(new { rows = asked }, plain);
		}
		if (uri.AbsolutePath.EndsWith("/postback/")) {
			Count(rows, query[0], 3);
			Count(rows, query[1], 5);
			Console.WriteLine("counted: option 1 " + query[0] + ", option 2 " + query[1]);
			return "{\"ok\":true}";
		}
		return null;
	}

	// One vote more in the count column for each id of a part such as "3l7"; "null" holds none.
	static void Count(List<string[]> rows, string ids, int column) {
		foreach (var id in ids.Split('l')) {
			foreach (var row in rows.Where(row => row[0] == id)) row[column] = (int.Parse(row[column]) + 1).ToString();
		}
	}
}
