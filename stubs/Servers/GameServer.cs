// Stand-in for the game's own server (JO2012): the media config that MediaAssetBundleManagement asks for at
// start, the events' asset bundles, and the records that PlayerManager.SynchronizeRecords posts.
//   GET /media?...        Media/MediaConfig.xml, its MediaBaseUrl and ActionsBaseUrl made URLs on this server
//   GET /.../FILE         the bundle FILE of Media/ (a bundle file holds the name of a prefab the host registered)
//   POST (action=Results) the hmac checked (md5 of id + scores + "_" + key, as AppSettings.getMd5Hash), the
//                         device's posted scores kept in Records.xml of its folder, and JO2012_WORLDRECORDS
//                         computed from every device's: the device's pseudo (TOON and its number), its rank
//                         by points (its countries' scores) among the devices, each event's best record and
//                         highest level, each mode's best record.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

public sealed class GameServer : LoopbackServer
{
	// the events whose record is a time: the lowest is the best
	static readonly string[] timed = { "BMX", "CANOE", "HURDLES", "SWIMMING", "WEIGHTLIFTING", "WINDSURF" };
	static readonly CultureInfo inv = CultureInfo.InvariantCulture;
	readonly string media = Path.Combine(AppContext.BaseDirectory, "Servers", "Media");
	readonly string key;
	readonly string folder;
	readonly bool temporary;

	// folder: where the records are kept; null: a new temporary folder, deleted when the server stops.
	public GameServer(string key, string folder)
	{
		this.key = key;
		temporary = folder == null;
		this.folder = folder ?? Directory.CreateTempSubdirectory("game-server-").FullName;
		Directory.CreateDirectory(this.folder);
	}

	public override void Stop()
	{
		base.Stop();
		if (temporary && Directory.Exists(folder))
			Directory.Delete(folder, true);
	}

	protected override byte[] Answer(HttpListenerRequest request, HttpListenerResponse response)
	{
		if (request.HttpMethod == "POST")
		{
			string form = new StreamReader(request.InputStream).ReadToEnd();
			return Encoding.UTF8.GetBytes(Results(System.Web.HttpUtility.ParseQueryString(form)));
		}
		if (request.Url.AbsolutePath == "/media")
		{
			XmlDocument config = new XmlDocument();
			config.Load(Path.Combine(media, "MediaConfig.xml"));
			XmlElement m = config.DocumentElement["MEDIA"];
			m.SetAttribute("MediaBaseUrl", URL + m.GetAttribute("MediaBaseUrl"));
			m.SetAttribute("ActionsBaseUrl", URL + m.GetAttribute("ActionsBaseUrl"));
			return Encoding.UTF8.GetBytes(config.DocumentElement.OuterXml);
		}
		string file = Path.Combine(media, Path.GetFileName(request.Url.AbsolutePath));
		response.StatusCode = File.Exists(file) ? 200 : 404;
		return File.Exists(file) ? File.ReadAllBytes(file) : new byte[0];
	}

	string Results(System.Collections.Specialized.NameValueCollection form)
	{
		string id = form["id"] ?? "", scores = form["scores"] ?? "";
		byte[] hash = System.Security.Cryptography.MD5.HashData(Encoding.Latin1.GetBytes(id + scores + "_" + key));
		if (form["action"] != "Results" || Convert.ToHexString(hash).ToLowerInvariant() != form["hmac"])
			return "ERROR hmac " + form["hmac"];
		lock (this)
		{
			XmlDocument all = new XmlDocument();
			string file = Path.Combine(folder, "Records.xml");
			if (File.Exists(file))
				all.Load(file);
			else
				all.LoadXml("<DEVICES/>");
			XmlElement device = null;
			foreach (XmlElement d in all.DocumentElement.ChildNodes)
				if (d.GetAttribute("id") == id)
					device = d;
			if (device == null)
			{
				device = all.CreateElement("DEVICE");
				device.SetAttribute("id", id);
				device.SetAttribute("pseudo", "TOON" + (all.DocumentElement.ChildNodes.Count + 1));
				all.DocumentElement.AppendChild(device);
			}
			device.InnerXml = scores;
			all.Save(file);
			return WorldRecords(all.DocumentElement, device);
		}
	}

	static string WorldRecords(XmlElement devices, XmlElement device)
	{
		XmlDocument doc = new XmlDocument();
		XmlElement answer = doc.CreateElement("JO2012_WORLDRECORDS");
		int rank = 1;
		Dictionary<string, XmlElement> records = new Dictionary<string, XmlElement>();
		Dictionary<string, int> levels = new Dictionary<string, int>();
		Dictionary<string, int> modes = new Dictionary<string, int>();
		foreach (XmlElement d in devices.ChildNodes)
		{
			if (Points(d) > Points(device))
				rank++;
			foreach (XmlElement perf in d.GetElementsByTagName("PERF_EVENT"))
			{
				string name = perf.GetAttribute("event");
				float record = Number(perf, "record");
				XmlElement best;
				bool lowest = Array.IndexOf(timed, name) >= 0;
				if (record > 0f && (!records.TryGetValue(name, out best) || (lowest ? record < Number(best, "record") : record > Number(best, "record"))))
					records[name] = perf;
				int level;
				levels[name] = Math.Max((int)Number(perf, "level"), levels.TryGetValue(name, out level) ? level : -1);
			}
			foreach (XmlElement perf in d.GetElementsByTagName("PERF_GAMEMODE"))
			{
				int record;
				modes[perf.GetAttribute("mode")] = Math.Max((int)Number(perf, "record"), modes.TryGetValue(perf.GetAttribute("mode"), out record) ? record : -1);
			}
		}
		answer.SetAttribute("pseudo", device.GetAttribute("pseudo"));
		answer.SetAttribute("rank", rank.ToString(inv));
		answer.SetAttribute("nplayers", devices.ChildNodes.Count.ToString(inv));
		foreach (KeyValuePair<string, XmlElement> r in records)
		{
			XmlElement e = (XmlElement)answer.AppendChild(doc.CreateElement("RECORD_EVENT"));
			e.SetAttribute("event", r.Key);
			e.SetAttribute("record", r.Value.GetAttribute("record"));
			e.SetAttribute("level", levels[r.Key].ToString(inv));
		}
		foreach (KeyValuePair<string, int> m in modes)
		{
			XmlElement e = (XmlElement)answer.AppendChild(doc.CreateElement("RECORD_GAMEMODE"));
			e.SetAttribute("gamemode", m.Key);
			e.SetAttribute("record", m.Value.ToString(inv));
		}
		return answer.OuterXml;
	}

	// the device's points: the scores of its countries
	static int Points(XmlElement device)
	{
		int points = 0;
		foreach (XmlElement score in device.GetElementsByTagName("SCORE"))
			points += (int)Number(score, "score");
		return points;
	}

	static float Number(XmlElement e, string attribute)
	{
		return float.Parse(e.GetAttribute(attribute), inv);
	}
}
