// What the server stand-ins share: an HTTP server on a free loopback port (URL), each request answered by Answer.
using System;
using System.Net;
using System.Net.Sockets;

public abstract class LoopbackServer
{
	public readonly string URL;
	readonly HttpListener listener = new HttpListener();

	protected LoopbackServer()
	{
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		URL = "http://" + IPAddress.Loopback + ":" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
		free.Stop();
		listener.Prefixes.Add(URL);
		listener.Start();
		listener.BeginGetContext(Serve, null);
	}

	public virtual void Stop()
	{
		listener.Close();
	}

	// The body of the answer; the status and content type go on the response.
	protected abstract byte[] Answer(HttpListenerRequest request, HttpListenerResponse response);

	void Serve(IAsyncResult result)
	{
		HttpListenerContext context;
		try
		{
			context = listener.EndGetContext(result);
			listener.BeginGetContext(Serve, null);
		}
		catch (Exception) { return; }   // stopped
		byte[] body = Answer(context.Request, context.Response);
		context.Response.OutputStream.Write(body, 0, body.Length);
		context.Response.Close();
	}
}
