// Stand-in for the game's web servers (not rebuilt): one plain HTTP server on 127.0.0.1. A GET
// for host H answers the file web/H.txt; a POST to H is the voucher service of web/H.json: the
// right hash and a known code give the code's {"cash":..,"diamonds":..}, anything else an ERROR.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

public static class WebServer
{
	/// <summary>Starts the server on a free port and points WWW at it (UNITY_WWW_BASE).</summary>
	public static string Start()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		string address = "http://127.0.0.1:" + port + "/";
		var listener = new HttpListener();
		listener.Prefixes.Add(address);
		listener.Start();
		Task.Run(() => { while (listener.IsListening) Answer(listener.GetContext()); });
		Environment.SetEnvironmentVariable("UNITY_WWW_BASE", address);
		return address;
	}

	static void Answer(HttpListenerContext context)
	{
		string host = context.Request.Url.Segments.ElementAtOrDefault(1)?.TrimEnd('/') ?? string.Empty;
		string data = System.IO.Path.Combine(AppContext.BaseDirectory, "web", host);
		string body = null;
		if (context.Request.HttpMethod == "GET" && File.Exists(data + ".txt")) body = File.ReadAllText(data + ".txt");
		else if (context.Request.HttpMethod == "POST" && File.Exists(data + ".json"))
		{
			string form = new StreamReader(context.Request.InputStream).ReadToEnd();
			var fields = form.Split('&').Select(f => f.Split('=')).ToDictionary(f => WebUtility.UrlDecode(f[0]), f => WebUtility.UrlDecode(f.ElementAtOrDefault(1) ?? string.Empty));
			JsonElement service = JsonDocument.Parse(File.ReadAllText(data + ".json")).RootElement;
			JsonElement reward = default;
			bool known = fields.TryGetValue("myform_hash", out string hash) && hash == service.GetProperty("hash").GetString()
				&& fields.TryGetValue("myform_code", out string code) && service.GetProperty("codes").TryGetProperty(code, out reward);
			body = known ? reward.GetRawText() : "ERROR: unknown code";
		}
		context.Response.StatusCode = body == null ? 404 : 200;
		byte[] bytes = Encoding.UTF8.GetBytes(body ?? "Not found");
		context.Response.OutputStream.Write(bytes, 0, bytes.Length);
		context.Response.Close();
	}
}
