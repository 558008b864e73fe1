// Stand-in for the game's server (the TCP server behind ClientSocket). It computes nothing of the
// game: it does the auth handshake ClientSocket expects, then answers each request with the
// messages a reply script lists for it, and sends the script's "connect" messages on connect.
//
// Wire format (ClientSocket, Message), little-endian:
//   client -> server: [int32 length, counting itself][int32 protocol = major + minor][fields][byte seq]
//   server -> client: [int32 length, counting itself][int32 protocol][fields]
//   fields: byte/sbyte/bool 1 byte, short/ushort 2, int/uint/float 4, long/ulong/double 8,
//   string = UTF-8 bytes and a 0 byte.
// Handshake: the client sends 638 (600/38, int 1); the server sends 639 with a string: the base64 of
// a challenge encrypted with DES (CBC, PKCS7, key = IV = UTF-8 "DES_KEY_"); the client answers 640
// with the challenge's first line; the server sends 641 with int 0 when it matches, else int 1.
//
// Reply script: plain text, one rule a line, '#' starts a comment (not inside quotes):
//   REQUEST => REPLY FIELD FIELD ...
// REQUEST is the request's protocol number (major + minor, e.g. 602 for 600/2) or the word
// "connect" (sent once the connection is accepted). REPLY is the protocol number of the message
// sent back. Each FIELD is TYPE:VALUE with TYPE one of byte, sbyte, bool, short, ushort, int, uint,
// long, ulong, float, double, string; a string VALUE may be quoted ("a b") and may be empty
// (string: or string:""). Several lines with the same REQUEST send their replies in order. A request
// with no line gets no answer.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace GameServer
{
	public class GameServer
	{
		public const int AuthRequest = 638, AuthChallenge = 639, AuthAnswer = 640, AuthResult = 641;
		static readonly byte[] DesKey = Encoding.UTF8.GetBytes("DES_KEY_");

		readonly Dictionary<string, List<byte[]>> m_Replies = new Dictionary<string, List<byte[]>>();
		TcpListener m_Listener;
		Thread m_AcceptThread;
		readonly List<TcpClient> m_Clients = new List<TcpClient>();
		volatile bool m_Running;

		/// <summary>The bound port, after Start.</summary>
		public int Port { get; private set; }
		/// <summary>Each request protocol received, in order (after the handshake's own).</summary>
		public List<int> Received { get; } = new List<int>();
		/// <summary>Each request received, in order, with its fields (locked with Received).</summary>
		public List<KeyValuePair<int, byte[]>> Requests { get; } = new List<KeyValuePair<int, byte[]>>();
		public Action<string> Log = s => Console.WriteLine("[GameServer] " + s);

		public GameServer(string scriptText)
		{
			Load(scriptText);
		}

		public static GameServer FromFile(string path)
		{
			return new GameServer(File.ReadAllText(path));
		}

		/// <summary>Listens on 127.0.0.1:port (0 picks a free port; see Port).</summary>
		public void Start(int port)
		{
			m_Listener = new TcpListener(IPAddress.Loopback, port);
			m_Listener.Start();
			Port = ((IPEndPoint)m_Listener.LocalEndpoint).Port;
			m_Running = true;
			m_AcceptThread = new Thread(AcceptLoop) { IsBackground = true, Name = "GameServer" };
			m_AcceptThread.Start();
			Log("listening on 127.0.0.1:" + Port);
		}

		public void Stop()
		{
			m_Running = false;
			try { m_Listener?.Stop(); } catch (SocketException) { }
			lock (m_Clients)
			{
				foreach (TcpClient c in m_Clients) c.Close();
				m_Clients.Clear();
			}
		}

		void AcceptLoop()
		{
			while (m_Running)
			{
				TcpClient client;
				try { client = m_Listener.AcceptTcpClient(); }
				catch (SocketException) { return; }
				catch (ObjectDisposedException) { return; }
				lock (m_Clients) m_Clients.Add(client);
				new Thread(() => Serve(client)) { IsBackground = true, Name = "GameServer client" }.Start();
			}
		}

		void Serve(TcpClient client)
		{
			string challenge = "challenge-" + Guid.NewGuid().ToString("N") + "\nstand-in";
			try
			{
				NetworkStream stream = client.GetStream();
				SendAll(stream, "connect");
				while (m_Running)
				{
					byte[] head = ReadExactly(stream, 4);
					if (head == null) break;
					int length = BitConverter.ToInt32(LittleEndian(head), 0);
					if (length < 8) break;
					byte[] body = ReadExactly(stream, length - 4);
					if (body == null) break;
					int protocol = BitConverter.ToInt32(LittleEndian(Slice(body, 0, 4)), 0);
					// The body ends with the client's sequence byte.
					byte[] fields = Slice(body, 4, Math.Max(0, body.Length - 5));
					if (protocol == AuthRequest)
					{
						Send(stream, Encode(AuthChallenge, new List<object> { Encrypt(challenge) }));
					}
					else if (protocol == AuthAnswer)
					{
						string answer = Encoding.UTF8.GetString(fields).TrimEnd('\0');
						bool ok = answer == challenge.Split('\n')[0];
						Log("auth " + (ok ? "passed" : "failed"));
						Send(stream, Encode(AuthResult, new List<object> { ok ? 0 : 1 }));
					}
					else
					{
						lock (Received) { Received.Add(protocol); Requests.Add(new KeyValuePair<int, byte[]>(protocol, fields)); }
						Log("request " + protocol);
						SendAll(stream, protocol.ToString(CultureInfo.InvariantCulture));
					}
				}
			}
			catch (IOException) { }
			catch (ObjectDisposedException) { }
			finally
			{
				lock (m_Clients) m_Clients.Remove(client);
				client.Close();
			}
		}

		void SendAll(NetworkStream stream, string request)
		{
			List<byte[]> replies;
			lock (m_Replies)
			{
				if (!m_Replies.TryGetValue(request, out replies)) return;
			}
			foreach (byte[] reply in replies) Send(stream, reply);
		}

		static void Send(NetworkStream stream, byte[] frame)
		{
			lock (stream) stream.Write(frame, 0, frame.Length);
		}

		static string Encrypt(string text)
		{
			using (DES des = DES.Create())
			{
				des.Mode = CipherMode.CBC;
				des.Padding = PaddingMode.PKCS7;
				using (ICryptoTransform enc = des.CreateEncryptor(DesKey, DesKey))
				{
					byte[] plain = Encoding.UTF8.GetBytes(text);
					return Convert.ToBase64String(enc.TransformFinalBlock(plain, 0, plain.Length));
				}
			}
		}

		/// <summary>A server-to-client frame: [int32 length][int32 protocol][fields].</summary>
		public static byte[] Encode(int protocol, List<object> fields)
		{
			List<byte> body = new List<byte>();
			body.AddRange(LittleEndian(BitConverter.GetBytes(protocol)));
			foreach (object f in fields)
			{
				switch (f)
				{
					case string s: body.AddRange(Encoding.UTF8.GetBytes(s)); body.Add(0); break;
					case byte b: body.Add(b); break;
					case sbyte sb: body.Add((byte)sb); break;
					case bool bo: body.Add((byte)(bo ? 1 : 0)); break;
					case short v: body.AddRange(LittleEndian(BitConverter.GetBytes(v))); break;
					case ushort v: body.AddRange(LittleEndian(BitConverter.GetBytes(v))); break;
					case int v: body.AddRange(LittleEndian(BitConverter.GetBytes(v))); break;
					case uint v: body.AddRange(LittleEndian(BitConverter.GetBytes(v))); break;
					case long v: body.AddRange(LittleEndian(BitConverter.GetBytes(v))); break;
					case ulong v: body.AddRange(LittleEndian(BitConverter.GetBytes(v))); break;
					case float v: body.AddRange(LittleEndian(BitConverter.GetBytes(v))); break;
					case double v: body.AddRange(LittleEndian(BitConverter.GetBytes(v))); break;
					default: throw new ArgumentException("no wire encoding for " + f);
				}
			}
			List<byte> frame = new List<byte>(LittleEndian(BitConverter.GetBytes(body.Count + 4)));
			frame.AddRange(body);
			return frame.ToArray();
		}

		void Load(string script)
		{
			int lineNumber = 0;
			foreach (string raw in script.Split('\n'))
			{
				lineNumber++;
				List<string> tokens = Tokenize(raw);
				if (tokens.Count == 0) continue;
				if (tokens.Count < 3 || tokens[1] != "=>")
					throw new FormatException("reply script line " + lineNumber + ": expected REQUEST => REPLY FIELDS");
				List<object> fields = new List<object>();
				for (int i = 3; i < tokens.Count; i++) fields.Add(ParseField(tokens[i], lineNumber));
				byte[] frame = Encode(int.Parse(tokens[2], CultureInfo.InvariantCulture), fields);
				List<byte[]> list;
				if (!m_Replies.TryGetValue(tokens[0], out list)) m_Replies[tokens[0]] = list = new List<byte[]>();
				list.Add(frame);
			}
		}

		static object ParseField(string token, int lineNumber)
		{
			int colon = token.IndexOf(':');
			if (colon < 0) throw new FormatException("reply script line " + lineNumber + ": field " + token + " has no TYPE:");
			string type = token.Substring(0, colon), value = token.Substring(colon + 1);
			CultureInfo c = CultureInfo.InvariantCulture;
			switch (type)
			{
				case "string": return value;
				case "byte": return byte.Parse(value, c);
				case "sbyte": return sbyte.Parse(value, c);
				case "bool": return value == "1" || value == "true";
				case "short": return short.Parse(value, c);
				case "ushort": return ushort.Parse(value, c);
				case "int": return int.Parse(value, c);
				case "uint": return uint.Parse(value, c);
				case "long": return long.Parse(value, c);
				case "ulong": return ulong.Parse(value, c);
				case "float": return float.Parse(value, c);
				case "double": return double.Parse(value, c);
				default: throw new FormatException("reply script line " + lineNumber + ": unknown type " + type);
			}
		}

		/// <summary>Splits on blanks; "..." keeps blanks and '#' (quotes removed); '#' outside quotes ends the line.</summary>
		static List<string> Tokenize(string line)
		{
			List<string> tokens = new List<string>();
			StringBuilder current = null;
			bool quoted = false;
			foreach (char ch in line.TrimEnd('\r'))
			{
				if (quoted)
				{
					if (ch == '"') quoted = false; else current.Append(ch);
				}
				else if (ch == '"') { quoted = true; if (current == null) current = new StringBuilder(); }
				else if (ch == '#') break;
				else if (char.IsWhiteSpace(ch)) { if (current != null) { tokens.Add(current.ToString()); current = null; } }
				else { if (current == null) current = new StringBuilder(); current.Append(ch); }
			}
			if (current != null) tokens.Add(current.ToString());
			return tokens;
		}

		static byte[] ReadExactly(NetworkStream stream, int count)
		{
			byte[] buffer = new byte[count];
			int read = 0;
			while (read < count)
			{
				int n = stream.Read(buffer, read, count - read);
				if (n <= 0) return null;
				read += n;
			}
			return buffer;
		}

		static byte[] Slice(byte[] source, int offset, int count)
		{
			byte[] result = new byte[count];
			Array.Copy(source, offset, result, 0, count);
			return result;
		}

		static byte[] LittleEndian(byte[] bytes)
		{
			if (!BitConverter.IsLittleEndian) Array.Reverse(bytes);
			return bytes;
		}
	}
}
