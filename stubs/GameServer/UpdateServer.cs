// Stand-in for the update server behind VersionConfig's URLs (http://serverlist.example:8082/c/v...,
// TitleURL, ErrorURL): a small HTTP file server on 127.0.0.1 that serves the files under a folder
// (data/UpdateServer). A URL path names the file under it; when that is a folder, the file named
// after the query (e.g. "id=5") in it, else its file "index". It computes nothing.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace GameServer
{
	/// <summary>
	/// Also the file server behind the server list's chat address (data/Data/patchlist, 5th field): photos,
	/// head icons and voice lines are got by path, and an upload (POST) is stored under SaveDir/ (Store).
	/// </summary>
	public class UpdateServer
	{
		readonly string m_Root;
		HttpListener m_Listener;
		public int Port { get; private set; }
		public Action<string> Log = s => Console.WriteLine("[UpdateServer] " + s);

		public UpdateServer(string root)
		{
			m_Root = Path.GetFullPath(root);
		}

		/// <summary>Serves on http://127.0.0.1:port/ (0 picks a free port; see Port).</summary>
		public void Start(int port)
		{
			for (int attempt = 0; ; attempt++)
			{
				Port = port != 0 ? port : FreePort();
				m_Listener = new HttpListener();
				m_Listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
				try { m_Listener.Start(); break; }
				catch (HttpListenerException) { if (port != 0 || attempt > 5) throw; }
			}
			new Thread(Loop) { IsBackground = true, Name = "UpdateServer" }.Start();
			Log("serving " + m_Root + " on http://127.0.0.1:" + Port + "/");
		}

		public void Stop()
		{
			try { m_Listener?.Stop(); m_Listener?.Close(); } catch (ObjectDisposedException) { }
		}

		static int FreePort()
		{
			var l = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		void Loop()
		{
			while (m_Listener.IsListening)
			{
				HttpListenerContext context;
				try { context = m_Listener.GetContext(); }
				catch (HttpListenerException) { return; }
				catch (ObjectDisposedException) { return; }
				catch (InvalidOperationException) { return; }
				if (context.Request.HttpMethod == "POST") { Store(context); continue; }
				string file = Find(context.Request.Url);
				Log(context.Request.Url.PathAndQuery + (file == null ? " -> 404" : " -> " + file));
				try
				{
					if (file == null)
					{
						context.Response.StatusCode = 404;
					}
					else
					{
						byte[] content = File.ReadAllBytes(file);
						context.Response.ContentLength64 = content.Length;
						context.Response.OutputStream.Write(content, 0, content.Length);
					}
				}
				catch (HttpListenerException) { }
				finally { context.Response.Close(); }
			}
		}

		string Find(Uri url)
		{
			string path = Path.GetFullPath(Path.Combine(m_Root, Uri.UnescapeDataString(url.AbsolutePath).TrimStart('/')));
			if (!path.StartsWith(m_Root, StringComparison.Ordinal)) return null;
			if (File.Exists(path)) return path;
			if (!Directory.Exists(path)) return null;
			string query = url.Query.TrimStart('?');
			foreach (string name in new[] { query, "index" })
			{
				if (name.Length == 0 || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0) continue;
				string candidate = Path.Combine(path, name);
				if (File.Exists(candidate)) return candidate;
			}
			return null;
		}

		/// <summary>
		/// The file server's upload (a POST to Default.aspx): a multipart form with one file part, stored
		/// as SaveDir/FILENAME under the folder, where a GET finds it; answered "Success".
		/// </summary>
		void Store(HttpListenerContext context)
		{
			try
			{
				MemoryStream body = new MemoryStream();
				context.Request.InputStream.CopyTo(body);
				byte[] bytes = body.ToArray();
				string type = context.Request.ContentType ?? "";
				byte[] closing = Encoding.ASCII.GetBytes("\r\n--" + type.Substring(type.IndexOf("boundary=", StringComparison.Ordinal) + 9));
				int start = bytes.AsSpan().IndexOf(Encoding.ASCII.GetBytes("\r\n\r\n")) + 4;
				int end = start < 4 ? -1 : bytes.AsSpan(start).LastIndexOf(closing);
				Match name = Regex.Match(Encoding.UTF8.GetString(bytes, 0, start), "filename=\"([^\"]+)\"");
				string path = Path.GetFullPath(Path.Combine(m_Root, "SaveDir", name.Groups[1].Value.TrimStart('/')));
				bool stored = end >= 0 && name.Success && path.StartsWith(m_Root + Path.DirectorySeparatorChar, StringComparison.Ordinal);
				if (stored)
				{
					Directory.CreateDirectory(Path.GetDirectoryName(path));
					File.WriteAllBytes(path, bytes.AsSpan(start, end).ToArray());
				}
				Log("POST " + context.Request.Url.PathAndQuery + (stored ? " stored " + path : " -> 400"));
				context.Response.StatusCode = stored ? 200 : 400;
				byte[] answer = Encoding.ASCII.GetBytes(stored ? "Success" : "Error");
				context.Response.OutputStream.Write(answer, 0, answer.Length);
			}
			catch (HttpListenerException) { }
			catch (IOException) { }
			finally { context.Response.Close(); }
		}
	}
}
