// Stand-in for the game's server and its download host: HTTP on 127.0.0.1 (see DESIGN.md).
// POST /api/<Request> with a JSON body answers JSON computed by GameApi from the request and the state;
// GET /dl/<path> serves the files under data/dl/ (the data the game downloads), GET /banner/<path> the banner
// and background images under data/banner/.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

public static class GameServer
{
	public static int port;
	static HttpListener listener;
	static Thread thread;
	static readonly object gate = new object();

	// The folder of the server's data: GAME_SERVER_DATA, data/ beside the program, or stubs/Server/data above it.
	public static string DataDir
	{
		get
		{
			string env = Environment.GetEnvironmentVariable("GAME_SERVER_DATA");
			if (!string.IsNullOrEmpty(env))
			{
				return env;
			}
			string here = Path.Combine(AppContext.BaseDirectory, "data");
			if (File.Exists(Path.Combine(here, "account.json")))
			{
				return here;
			}
			for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
			{
				string up = Path.Combine(dir.FullName, "stubs", "Server", "data");
				if (Directory.Exists(up))
				{
					return up;
				}
			}
			return here;
		}
	}

	// Starts the server on 127.0.0.1:port (0 picks a free port) with fresh state and returns the port.
	public static int Start(int port)
	{
		Stop();
		if (port == 0)
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		GameApi.Load(DataDir);
		return Listen(port);
	}

	// Listens on 127.0.0.1:port with the state the server has (after a Stop: the same port, the same state).
	public static int Listen(int port)
	{
		Stop();
		GameServer.port = port;
		listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		HttpListener l = listener;
		thread = new Thread(() => Serve(l)) { IsBackground = true, Name = "GameServer" };
		thread.Start();
		return port;
	}

	public static void Stop()
	{
		if (listener != null)
		{
			try
			{
				listener.Close();
			}
			catch (ObjectDisposedException)
			{
			}
			listener = null;
		}
	}

	static void Serve(HttpListener l)
	{
		while (l.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = l.GetContext();
			}
			catch (Exception)
			{
				return;
			}
			try
			{
				Handle(context);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("GameServer: " + e);
				try
				{
					context.Response.StatusCode = 500;
					context.Response.Close();
				}
				catch (Exception)
				{
				}
			}
		}
	}

	static void Handle(HttpListenerContext context)
	{
		string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/');
		HttpListenerResponse response = context.Response;
		if (path.StartsWith("api/"))
		{
			string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
			JObject answer;
			lock (gate)
			{
				answer = GameApi.Call(path.Substring(4), string.IsNullOrWhiteSpace(body) ? new JObject() : JObject.Parse(body));
			}
			Write(response, 200, "application/json", Encoding.UTF8.GetBytes(answer.ToString(Newtonsoft.Json.Formatting.None)));
			return;
		}
		int slash = path.IndexOf('/');
		if (path.StartsWith("dl/") || path.StartsWith("banner/"))
		{
			string root = Path.GetFullPath(Path.Combine(DataDir, path.Substring(0, slash)));
			string file = Path.GetFullPath(Path.Combine(root, path.Substring(slash + 1)));
			if (file.StartsWith(root + Path.DirectorySeparatorChar) && File.Exists(file))
			{
				Write(response, 200, "application/octet-stream", File.ReadAllBytes(file));
				return;
			}
		}
		Write(response, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
	}

	static void Write(HttpListenerResponse response, int status, string type, byte[] data)
	{
		response.StatusCode = status;
		response.ContentType = type;
		response.ContentLength64 = data.Length;
		response.OutputStream.Write(data, 0, data.Length);
		response.Close();
	}

	public static void Main(string[] args)
	{
		string env = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
		int p = Start(args.Length > 0 ? int.Parse(args[0]) : string.IsNullOrEmpty(env) ? 8787 : int.Parse(env));
		Console.WriteLine("server on 127.0.0.1:" + p);
		Thread.Sleep(Timeout.Infinite);
	}
}
