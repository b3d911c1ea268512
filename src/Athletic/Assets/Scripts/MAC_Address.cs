/*
 * Keeps one persistent instance that reads and caches the physical address of the first network
 * interface reported as up. When debug is set, it draws that address on screen.
 */
using UnityEngine;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Linq;

public class MAC_Address : MonoBehaviour {

    public static MAC_Address manager;
    
    public bool debug;
    
	public string Mac
	{
		get
		{
			// An empty cache means nothing has been found yet, so the lookup is retried on each
			// get until an interface is up.
			if(string.IsNullOrEmpty(mac))
			{
				var card = NetworkInterface.GetAllNetworkInterfaces().Where(n => n.OperationalStatus == OperationalStatus.Up).FirstOrDefault();
				if (card != null)
				{
					mac = card.GetPhysicalAddress().ToString();
				}
			}
			
			return mac;
		}
	}

	private string mac = string.Empty;

	void OnGUI()
	{
		if (debug)
		{
			GUI.Label(new Rect(0, Screen.height / 2, Screen.width, 50), "MAC physical address: " + Mac);
		}
	}

	void Awake () {
		if(!manager)
        {
            manager = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
	}
}
