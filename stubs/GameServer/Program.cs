// Console host of the server stand-ins (GameServer, UpdateServer): reads settings.txt beside it
// (key = value: port, update_port, script, update_root), or a settings file given as the first
// argument, starts both and runs until Ctrl+C or the process is stopped.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string settingsFile = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "settings.txt");
			if (!File.Exists(settingsFile)) settingsFile = "settings.txt";
			string dir = Path.GetDirectoryName(Path.GetFullPath(settingsFile));
			Dictionary<string, string> settings = new Dictionary<string, string>();
			foreach (string raw in File.ReadAllLines(settingsFile))
			{
				string line = raw.Split('#')[0];
				int eq = line.IndexOf('=');
				if (eq > 0) settings[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
			}
			string updateRoot = Path.Combine(dir, settings["update_root"]);
			if (!Directory.Exists(updateRoot))
			{
				// From the build output, the data folder is found as the Application stand-in finds it.
				for (DirectoryInfo d = new DirectoryInfo(dir); d != null; d = d.Parent)
				{
					string candidate = Path.Combine(d.FullName, "data", "UpdateServer");
					if (Directory.Exists(candidate)) { updateRoot = candidate; break; }
				}
			}
			GameServer game = GameServer.FromFile(Path.Combine(dir, settings["script"]));
			UpdateServer update = new UpdateServer(updateRoot);
			game.Start(int.Parse(settings["port"]));
			update.Start(int.Parse(settings["update_port"]));
			ManualResetEvent quit = new ManualResetEvent(false);
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
			AppDomain.CurrentDomain.ProcessExit += (s, e) => quit.Set();
			quit.WaitOne();
			game.Stop();
			update.Stop();
			return 0;
		}
	}
}
