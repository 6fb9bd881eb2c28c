// Stands in for the game's web server, its sign-in service and its payment service (in memory, on localhost).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

namespace GameServer
{
	public class Server
	{
		public static readonly string[] Words = { "باران", "کتاب", "دریا", "سیب", "ماه", "نان", "مادر" };
		public const string Unpaid = "پرداخت انجام نشد";
		public const string Refused = "خطا: کاربر یا رمز نادرست است";

		public string Latest = "1";
		public string Link = "http://127.0.0.1/download";
		// Payment answer; only tests set it (the command line cannot).
		public bool Paid { get; set; }

		class Player { public int Id; public string Token; public string Name; public int Best = int.MinValue; }

		readonly object gate = new object();
		readonly Dictionary<string, Player> byDevice = new Dictionary<string, Player>();
		readonly Dictionary<string, Player> byId = new Dictionary<string, Player>();
		readonly Dictionary<string, int> uses = new Dictionary<string, int>();
		HttpListener listener;
		Thread thread;

		public Server() { }
		public Server(string latest, string link) { Latest = latest; Link = link; }

		public void Start(int port)
		{
			listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			thread = new Thread(Loop) { IsBackground = true };
			thread.Start();
		}

		public void Stop()
		{
			if (listener == null) return;
			listener.Close();
			listener = null;
		}

		void Loop()
		{
			HttpListener l = listener;
			while (true)
			{
				HttpListenerContext c;
				try { c = l.GetContext(); } catch { return; }
				try { Serve(c); } catch { }
			}
		}

		void Serve(HttpListenerContext c)
		{
			string body = new StreamReader(c.Request.InputStream, Encoding.UTF8).ReadToEnd();
			NameValueCollection f = HttpUtility.ParseQueryString(body, Encoding.UTF8);
			string answer;
			lock (gate) answer = Answer(c.Request.Url.AbsolutePath.Trim('/'), f);
			if (answer == null) c.Response.StatusCode = 404;
			byte[] b = Encoding.UTF8.GetBytes(answer ?? "not found");
			c.Response.ContentType = "text/plain; charset=utf-8";
			c.Response.ContentLength64 = b.Length;
			c.Response.OutputStream.Write(b, 0, b.Length);
			c.Response.Close();
		}

		// The answer to one request of a route, or null for an unknown route.
		public string Answer(string route, NameValueCollection f)
		{
			switch (route)
			{
				case "update": return Latest + "#" + Link;
				case "word": return Words[DateTime.Now.DayOfYear % Words.Length];
				case "code": return "null";
				case "login": return Login(f["device"] ?? "", f["name"] ?? "");
				case "score": return Score(f);
				case "use":
					string key = (f["id"] ?? "") + "#" + (f["item"] ?? "");
					uses.TryGetValue(key, out int n);
					uses[key] = ++n;
					return n.ToString();
				case "buy": return (Paid ? "success" : Unpaid) + "#" + (f["buyid"] ?? "");
			}
			return null;
		}

		string Login(string device, string name)
		{
			if (!byDevice.TryGetValue(device, out Player p))
			{
				p = new Player { Id = byDevice.Count + 1 };
				byDevice[device] = p;
				byId[p.Id.ToString()] = p;
			}
			p.Name = name;
			p.Token = Guid.NewGuid().ToString("N");
			return p.Id + "#" + p.Token;
		}

		string Score(NameValueCollection f)
		{
			if (!byId.TryGetValue(f["id"] ?? "", out Player p) || p.Token != f["token"]) return Refused;
			if (!int.TryParse(f["score"], out int s)) return Refused;
			if (s > p.Best) p.Best = s;
			int rank = 1;
			foreach (Player o in byId.Values) if (o.Best > p.Best) rank++;
			return rank.ToString();
		}
	}
}
