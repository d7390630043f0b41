// Test helper: a tiny HTTP server on this machine that stands for the web. Before any test runs, the HttpClient's
// proxy setting (what http_proxy sets) points at it, so every request that a scene's WWW makes (the version check
// of the "Mars" scene) reaches it and no test calls a fixed address. It answers each GET with Reply.
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;

static class LocalWeb
{
	/// <summary>
	/// volatile, so a new Reply set by a test is seen by the serving thread on the next request.
	/// </summary>
	public static volatile string Reply = "1.0";
	/// <summary>The request lines received (for a proxy: the method and the absolute address).</summary>
	public static readonly ConcurrentQueue<string> Requests = new ConcurrentQueue<string>();
	static TcpListener listener;

	[ModuleInitializer]
	internal static void Start()
	{
		// Port 0 lets the system pick a free port; LocalEndpoint gives it back once the listener
		// has started.
		listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		// A module initializer runs before any test code in this assembly, so every HttpClient
		// without its own proxy goes through this server.
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
		new Thread(Serve) { IsBackground = true }.Start();
	}

	static void Serve()
	{
		while (true)
		{
			using TcpClient client = listener.AcceptTcpClient();
			NetworkStream stream = client.GetStream();
			var reader = new StreamReader(stream, Encoding.ASCII);
			string first = reader.ReadLine();
			// Reads up to the blank line that ends the headers, or to the end of the stream
			// (null); any request body is left unread.
			for (string l = first; !string.IsNullOrEmpty(l); l = reader.ReadLine()) { }
			Requests.Enqueue(first);
			byte[] body = Encoding.ASCII.GetBytes(Reply);
			// Content-Length and Connection: close let the client read the whole body and expect
			// the socket to close. Connections are served one at a time, and each is disposed
			// after its reply.
			stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/html\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n"));
			stream.Write(body);
		}
	}
}
