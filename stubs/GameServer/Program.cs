// Stand-in for the game's servers on this machine (they can't be had): the gateway (gateway4.php and
// its check.php), the patch server (under /patch/) on one HTTP port, and the chat server on a TCP
// port, all listening on 127.0.0.1 only.
//   dotnet run --project stubs/GameServer -- [--http PORT] [--chat PORT] [--data DIR] [--start-exp N] [--start-gold N]
// Defaults: 8590, 8591, game/data. What the gateway keeps (its users, ...) is in gateway.json under
// $XDG_DATA_HOME/unity-standin, the game's data folder (a fresh folder is a fresh server). A new user
// starts with the exp and gold of --start-exp and --start-gold, or of the environment variables
// GAME_START_EXP and GAME_START_GOLD (by default 0 and 3000). The game finds the gateway through the
// environment variable GAME_GATEWAY_URL=http://127.0.0.1:PORT/fs_html/gateway.php; the patch and chat
// addresses are in the gateway's answers.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int http_port = 8590;
			int chat_port = 8591;
			string data = "game/data";
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				if (args[i] == "--http") http_port = int.Parse(args[i + 1]);
				else if (args[i] == "--chat") chat_port = int.Parse(args[i + 1]);
				else if (args[i] == "--data") data = args[i + 1];
				else if (args[i] == "--start-exp") Environment.SetEnvironmentVariable("GAME_START_EXP", args[i + 1]);
				else if (args[i] == "--start-gold") Environment.SetEnvironmentVariable("GAME_START_GOLD", args[i + 1]);
			}
			Console.WriteLine("GAME_GATEWAY_URL=" + Servers.Start(http_port, chat_port, data, Servers.KeepFolder()));
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}

	/// <summary>
	/// Starts the three servers on background threads (the host starts them this way in its own
	/// process) and returns the gateway address to give the game. The gateway keeps its users in the
	/// folder keep (KeepFolder() as the game's saves), or nowhere when none is given.
	/// </summary>
	public static class Servers
	{
		// The game's data folder, where the engine's stand-in keeps the saves (unity-standin under $XDG_DATA_HOME).
		public static string KeepFolder()
		{
			return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "unity-standin");
		}

		public static string Start(int http_port, int chat_port, string data, string keep = null)
		{
			ChatServer chat = new ChatServer();
			chat_port = chat.Start(chat_port);
			string base_url = "http://127.0.0.1:" + http_port;
			Gateway gateway = new Gateway(base_url, chat_port, data);
			gateway.hub = new Hub(gateway);
			if (keep != null) gateway.Keep(keep);
			PatchServer patch = new PatchServer(data);
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add(base_url + "/");
			listener.Start();
			Console.WriteLine("game servers: http " + base_url + "/ (gateway, /patch/), chat 127.0.0.1:" + chat_port);
			new Thread(() => Listen(listener, gateway, patch)) { IsBackground = true }.Start();
			return base_url + "/fs_html/gateway.php";
		}

		private static void Listen(HttpListener listener, Gateway gateway, PatchServer patch)
		{
			while (true)
			{
				HttpListenerContext ctx = listener.GetContext();
				try
				{
					Serve(ctx, gateway, patch);
				}
				catch (Exception e)
				{
					Console.WriteLine("error: " + ctx.Request.Url.AbsolutePath + ": " + (e.InnerException ?? e));
					ctx.Response.StatusCode = 500;
				}
				ctx.Response.Close();
			}
		}

		private static void Serve(HttpListenerContext ctx, Gateway gateway, PatchServer patch)
		{
			string path = ctx.Request.Url.AbsolutePath;
			byte[] answer = null;
			if (path.EndsWith("/gateway4.php"))
			{
				string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
				string text = gateway.Handle(body);
				if (text != null) answer = Encoding.UTF8.GetBytes(text);
			}
			else if (path.StartsWith("/hub/"))
			{
				string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
				answer = Encoding.UTF8.GetBytes(gateway.hub.Handle(path.Substring("/hub/".Length), body));
			}
			else if (path.EndsWith("/check.php"))
			{
				answer = Encoding.UTF8.GetBytes("ok");
			}
			else if (path.StartsWith("/patch/"))
			{
				answer = patch.Get(Uri.UnescapeDataString(path.Substring("/patch/".Length)));
				Console.WriteLine("patch: " + path + (answer == null ? " (none)" : " " + answer.Length));
			}
			if (answer == null)
			{
				ctx.Response.StatusCode = 404;
				return;
			}
			ctx.Response.ContentLength64 = answer.Length;
			ctx.Response.OutputStream.Write(answer, 0, answer.Length);
		}
	}
}
