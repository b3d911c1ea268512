// Stand-in for UnityEngine.SystemInfo (Unity 4): the description of a plain Android handset; each data folder
// (persistentDataPath) is one handset, with an identifier of its own.
using System.Text;

namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string deviceModel { get { return "Stand-in Android Phone"; } }
		public static string deviceName { get { return "stand-in"; } }
		public static DeviceType deviceType { get { return DeviceType.Handheld; } }
		public static string operatingSystem { get { return "Android OS 4.0.4 / API-15"; } }

		public static string deviceUniqueIdentifier
		{
			get
			{
				byte[] h = System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(deviceModel + "/" + deviceName + "/" + Application.persistentDataPath));
				StringBuilder b = new StringBuilder();
				foreach (byte x in h) b.Append(x.ToString("x2"));
				return b.ToString();
			}
		}
	}
}
