// Stand-in for the game's server: serves the balance files and keeps the records table, HTTP on 127.0.0.1 only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Threading;

public sealed class StubServer : IDisposable
{
	private readonly HttpListener listener = new HttpListener();
	private readonly string folder;
	private readonly Dictionary<int, Dictionary<string, (string name, int score)>> records = new();
	public int Port { get; }

	public StubServer(int port, string folder = null)
	{
		if (port == 0)
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		Port = port;
		this.folder = folder ?? Path.Combine(RepoRoot(), "src", "Resources");
		listener.Prefixes.Add($"http://127.0.0.1:{port}/");
	}

	public static string RepoRoot()
	{
		var dir = new DirectoryInfo(AppContext.BaseDirectory);
		while (dir != null && !File.Exists(Path.Combine(dir.FullName, "Pathman.slnx"))) dir = dir.Parent;
		return dir?.FullName ?? Directory.GetCurrentDirectory();
	}

	public void Start()
	{
		listener.Start();
		new Thread(loop) { IsBackground = true }.Start();
	}

	private void loop()
	{
		while (listener.IsListening)
		{
			HttpListenerContext ctx;
			try { ctx = listener.GetContext(); } catch { return; }
			int status = 200;
			string body;
			try { body = Answer(ctx.Request.Url.AbsolutePath, ctx.Request.QueryString.Get, out status); }
			catch (Exception e) { status = 400; body = e.Message; }
			Console.WriteLine($"[server] GET {ctx.Request.Url.PathAndQuery} -> {status}");
			var bytes = Encoding.UTF8.GetBytes(body);
			ctx.Response.StatusCode = status;
			ctx.Response.ContentType = body.StartsWith("<") ? "text/xml; charset=utf-8" : "application/json; charset=utf-8";
			try { ctx.Response.OutputStream.Write(bytes); ctx.Response.Close(); } catch { }
		}
	}

	public string Answer(string path, Func<string, string> query, out int status)
	{
		status = 200;
		string file = Path.GetFileName(path);
		if (path.StartsWith("/pathman/records.php"))
			return StoreRecord(query("id") ?? "", query("name") ?? "", int.Parse(query("level")), int.Parse(query("score")));
		if ((path.StartsWith("/pathman/") || path.StartsWith("/test/")) && file.EndsWith(".json") && File.Exists(Path.Combine(folder, file)))
			return File.ReadAllText(Path.Combine(folder, file));
		status = 404;
		return "not found";
	}

	public string StoreRecord(string id, string name, int level, int score)
	{
		lock (records)
		{
			if (!records.TryGetValue(level, out var table)) records[level] = table = new();
			int best = table.TryGetValue(id, out var old) ? Math.Max(old.score, score) : score;
			table[id] = (name, best);
			var rows = table.OrderByDescending(r => r.Value.score).ToList();
			var xml = new StringBuilder("<records>");
			for (int i = 0; i < rows.Count; i++)
			{
				if (i >= 10 && rows[i].Key != id) continue;
				xml.Append($"<record><position>{i + 1}</position><username selected=\"{(rows[i].Key == id ? "true" : "false")}\">" +
					$"{SecurityElement.Escape(rows[i].Value.name)}</username><recordvalue>{rows[i].Value.score}</recordvalue>" +
					$"<description>level {level}</description></record>");
			}
			return xml.Append("</records>").ToString();
		}
	}

	public void Dispose() => listener.Close();

	public static void Main(string[] args)
	{
		using var server = new StubServer(int.Parse(args[0]), args.Length > 1 ? Path.GetFullPath(args[1]) : null);
		server.Start();
		Console.WriteLine($"[server] listening on http://127.0.0.1:{server.Port}/ serving {server.folder}");
		Thread.Sleep(Timeout.Infinite);
	}
}
