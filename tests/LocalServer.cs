/*
 * Serves in-memory response bodies over HTTP on the loopback address, so that code under test can
 * fetch from a real URL. Tests add bodies with Put and read request counts with Hits, while a
 * background thread answers requests. The files and hits maps are shared with that thread, and
 * every access to them goes through a lock on files.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

// A small HTTP server on 127.0.0.1 for the tests: it serves the bodies it is given by path and
// counts the requests for each path.
public sealed class LocalServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	public readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
	public readonly Dictionary<string, int> hits = new Dictionary<string, int>();
	public readonly string url;

	public LocalServer()
	{
		// Port 0 lets the system pick a free loopback port, and the probe is stopped so that
		// HttpListener can take that port.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		url = "http://127.0.0.1:" + port + "/";
		listener.Prefixes.Add(url);
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public void Put(string path, string text) { lock (files) files[path] = System.Text.Encoding.UTF8.GetBytes(text); }
	public void Put(string path, byte[] body) { lock (files) files[path] = body; }
	public int Hits(string path) { lock (files) { int n; return hits.TryGetValue(path, out n) ? n : 0; } }

	void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			// GetContext throws once Dispose has stopped the listener, and that ends the thread.
			try { context = listener.GetContext(); }
			catch (Exception) { return; }
			string path = context.Request.Url.AbsolutePath.TrimStart('/');
			byte[] body;
			lock (files)
			{
				// Hits takes the same lock again, which a Monitor allows on the owning thread. A
				// path with no body is still counted and gets a 404.
				hits[path] = Hits(path) + 1;
				files.TryGetValue(path, out body);
			}
			context.Response.StatusCode = body == null ? 404 : 200;
			if (body != null) context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}

	// A tiny PNG of the given size (the header is what the texture stand-in reads).
	public static byte[] Png(int width, int height)
	{
		byte[] png = new byte[33];
		new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R' }.CopyTo(png, 0);
		// Only the low 16 bits of each size are stored, high byte first: a width of 300 gives 1
		// and 44. All other unset bytes stay zero.
		png[18] = (byte)(width >> 8); png[19] = (byte)width;
		png[22] = (byte)(height >> 8); png[23] = (byte)height;
		return png;
	}

	public void Dispose() { listener.Stop(); listener.Close(); }
}
