using System;
using System.Diagnostics;
using System.IO;

// Plays the game from its start as the README starts it: the host (as built beside the tests) runs with a
// person's commands on its standard input, in a network and a save folder of its own (so that sessions run
// side by side on the servers' fixed ports), and what it printed is returned.
public static class HostSession
{
	public static string Play(int frames, params string[] commands) { return Play(frames, null, commands); }

	// env: "NAME=value" settings for the host and the servers' stand-ins.
	public static string Play(int frames, string[] env, params string[] commands)
	{
		string save = Path.Combine(Path.GetTempPath(), "host-session-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(save, "tmp"));
		string host = Path.Combine(AppContext.BaseDirectory, "Host.dll");
		ProcessStartInfo start = new ProcessStartInfo("unshare", "-rn bash -c \"ip link set lo up && exec dotnet '" + host + "' " + frames + "\"");
		start.RedirectStandardInput = true;
		start.RedirectStandardOutput = true;
		start.RedirectStandardError = true;
		start.Environment["XDG_DATA_HOME"] = save;
		start.Environment["TMPDIR"] = Path.Combine(save, "tmp");
		foreach (string setting in env ?? new string[0])
		{
			int eq = setting.IndexOf('=');
			start.Environment[setting.Substring(0, eq)] = setting.Substring(eq + 1);
		}
		try
		{
			using (Process p = Process.Start(start))
			{
				p.ErrorDataReceived += (s, e) => { };
				p.BeginErrorReadLine();
				foreach (string command in commands) p.StandardInput.WriteLine(command);
				p.StandardInput.WriteLine("quit");
				p.StandardInput.Close();
				string output = p.StandardOutput.ReadToEnd();
				p.WaitForExit();
				return output;
			}
		}
		finally
		{
			Directory.Delete(save, true);
		}
	}

	// Plays one start after the other on one save folder (the game's saves and what the servers' stand-ins
	// keep), each start's commands an entry of starts; returns what each printed.
	public static string[] PlayStarts(int frames, string[] env, params string[][] starts)
	{
		string save = Path.Combine(Path.GetTempPath(), "host-starts-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(save, "tmp"));
		string[] all = new string[(env ?? new string[0]).Length + 2];
		(env ?? new string[0]).CopyTo(all, 2);
		all[0] = "XDG_DATA_HOME=" + save;
		all[1] = "TMPDIR=" + Path.Combine(save, "tmp");
		try
		{
			string[] outputs = new string[starts.Length];
			for (int i = 0; i < starts.Length; i++) outputs[i] = Play(frames, all, starts[i]);
			return outputs;
		}
		finally
		{
			Directory.Delete(save, true);
		}
	}

	// The lines of the last "look" (or scene change) before the end of output that follow the marker.
	public static string After(string output, string marker)
	{
		int at = output.LastIndexOf(marker, StringComparison.Ordinal);
		return at < 0 ? string.Empty : output.Substring(at);
	}
}
