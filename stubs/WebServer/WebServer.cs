// Stand-in for the game's web server (get_region.php, get_info.php, the news pictures): answers
// GETs on 127.0.0.1 at the port given with the file under the folder given whose path is the
// URL's path (the query and host ignored, as a proxy receives full URLs), or 404. The files are
// the replies the user writes. Start: dotnet run --project stubs/WebServer -- PORT FOLDER, then
// start the game with HTTP_PROXY=http://127.0.0.1:PORT.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public static class WebServer
{
	public static void Main(string[] args)
	{
		Start(int.Parse(args[0]), args[1], Console.Out);
		Console.WriteLine("Serving " + Path.GetFullPath(args[1]) + " on http://127.0.0.1:" + args[0]);
		Thread.Sleep(Timeout.Infinite);
	}

	/// <summary>Listens (port 0: a free one) and answers in the background until stopped, writing
	/// each request and its answer to the log.</summary>
	public static TcpListener Start(int port, string folder, TextWriter log)
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Task.Run(async () =>
		{
			while (true)
			{
				TcpClient client;
				try
				{
					client = await listener.AcceptTcpClientAsync();
				}
				catch (Exception)
				{
					return;
				}
				_ = Task.Run(() => Answer(client, folder, log));
			}
		});
		return listener;
	}

	static void Answer(TcpClient client, string folder, TextWriter log)
	{
		using (client)
		using (NetworkStream stream = client.GetStream())
		{
			StreamReader reader = new StreamReader(stream, Encoding.ASCII);
			string[] request = (reader.ReadLine() ?? string.Empty).Split(' ');
			while (!string.IsNullOrEmpty(reader.ReadLine()))
			{
			}
			byte[] body = null;
			if (request[0] == "GET" && request.Length > 1)
			{
				string path = new Uri(new Uri("http://localhost"), request[1]).AbsolutePath;
				string file = Path.Combine(folder, Uri.UnescapeDataString(path).TrimStart('/'));
				if (File.Exists(file))
					body = File.ReadAllBytes(file);
			}
			string head = body != null ? "200 OK" : "404 Not Found";
			log.WriteLine(string.Join(" ", request, 0, Math.Min(2, request.Length)) + " " + head);
			body = body ?? Encoding.ASCII.GetBytes(head);
			byte[] header = Encoding.ASCII.GetBytes("HTTP/1.1 " + head + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
			stream.Write(header, 0, header.Length);
			stream.Write(body, 0, body.Length);
		}
	}
}
