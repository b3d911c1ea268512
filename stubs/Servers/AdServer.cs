// Stand-in for the ad server that AdManager.baseURL names: a plain HTTP server on a free loopback port.
// A request that Ad builds (AdManager.URL: ...?...&place=PLACEID&...) gets one AD element, the next of the
// ads that Ads/ads.xml lists for that place, in turn, its picture made a URL on this server; none listed:
// an empty <AD/> (no ad for now). /pix/NAME gives the picture NAME from Ads/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

public sealed class AdServer : LoopbackServer
{
	readonly string folder = Path.Combine(AppContext.BaseDirectory, "Servers", "Ads");
	readonly XmlDocument list = new XmlDocument();
	readonly Dictionary<string, int> served = new Dictionary<string, int>();

	public AdServer()
	{
		list.Load(Path.Combine(folder, "ads.xml"));
	}

	protected override byte[] Answer(HttpListenerRequest request, HttpListenerResponse response)
	{
		string path = request.Url.AbsolutePath;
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
			body = Encoding.UTF8.GetBytes(NextAd(request.QueryString["place"]));
			response.ContentType = "text/xml";
		}
		return body;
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
