// Stand-in for the ad server that AdManager.baseURL names: a plain HTTP server on a free loopback port.
// A request that Ad builds (AdManager.URL: ...?...&place=PLACEID&...) gets one AD element, the next of the
// ads that Ads/ads.xml lists for that place, in turn, its picture made a URL on this server; none listed:
// an empty <AD/> (no ad for now). /pix/NAME gives the picture NAME from Ads/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Xml;

public sealed class AdServer
{
	public readonly string URL;
	readonly string folder = Path.Combine(AppContext.BaseDirectory, "Servers", "Ads");
	readonly XmlDocument list = new XmlDocument();
	readonly Dictionary<string, int> served = new Dictionary<string, int>();
	readonly HttpListener listener = new HttpListener();

	public AdServer()
	{
		list.Load(Path.Combine(folder, "ads.xml"));
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		URL = "http://" + IPAddress.Loopback + ":" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
		free.Stop();
		listener.Prefixes.Add(URL);
		listener.Start();
		listener.BeginGetContext(Serve, null);
	}

	public void Stop()
	{
		listener.Close();
	}

	void Serve(IAsyncResult result)
	{
		HttpListenerContext context;
		try
		{
			context = listener.EndGetContext(result);
			listener.BeginGetContext(Serve, null);
		}
		catch (Exception) { return; }   // stopped
		HttpListenerResponse response = context.Response;
		string path = context.Request.Url.AbsolutePath;
		byte[] body;
		if (path.StartsWith("/pix/"))
		{
			string file = Path.Combine(folder, Path.GetFileName(path));
			bool found = File.Exists(file);
			body = found ? File.ReadAllBytes(file) : new byte[0];
			response.StatusCode = found ? 200 : 404;
			response.ContentType = "image/png";
		}
		else
		{
			body = Encoding.UTF8.GetBytes(NextAd(context.Request.QueryString["place"]));
			response.ContentType = "text/xml";
		}
		response.OutputStream.Write(body, 0, body.Length);
		response.Close();
	}

	string NextAd(string place)
	{
		List<XmlElement> ads = new List<XmlElement>();
		foreach (XmlElement ad in list.DocumentElement.GetElementsByTagName("AD"))
			if (ad.GetAttribute("place") == place)
				ads.Add(ad);
		if (ads.Count == 0)
			return "<AD/>";
		lock (served)
		{
			int n;
			served.TryGetValue(place, out n);
			served[place] = n + 1;
			XmlElement answer = (XmlElement)ads[n % ads.Count].CloneNode(false);
			answer.RemoveAttribute("place");
			answer.SetAttribute("picture", URL + "pix/" + answer.GetAttribute("picture"));
			return answer.OuterXml;
		}
	}
}
