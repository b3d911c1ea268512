/*
 * Maps names set in the inspector to prefabs and audio clips, building both dictionaries in Awake
 * on the persistent singleton. Lookups return null for unknown names instead of throwing.
 */
using UnityEngine;
using System.Collections.Generic;

public class GlobalMediaManager : MonoBehaviour
{
	public static GlobalMediaManager	manager;
	
	[System.Serializable]
	public class MEDIA
	{
		public string		name;
		public GameObject	prefab;
	}
	public List<MEDIA>	listMedias = new List<MEDIA>();
	private Dictionary<string, MEDIA>	dicoMedias = new Dictionary<string, MEDIA>();
	
	[System.Serializable]
	public class MEDIA_AUDIO
	{
		public string		name;
		public AudioClip	clip;
	}
	public List<MEDIA_AUDIO>	listMediasAudio = new List<MEDIA_AUDIO>();
	private Dictionary<string, MEDIA_AUDIO>	dicoMediasAudio = new Dictionary<string, MEDIA_AUDIO>();
		
	void	Awake()
	{
		if (!manager)
		{
			manager = this;
			DontDestroyOnLoad(gameObject);
			
			// Duplicate names in either list make Dictionary.Add throw during Awake.
			foreach (MEDIA m in listMedias)
				dicoMedias.Add(m.name, m);
			foreach (MEDIA_AUDIO m in listMediasAudio)
				dicoMediasAudio.Add(m.name, m);
		}
		else
			Destroy(gameObject);
	}
	
	public GameObject	GetMedia(string name)
	{
		MEDIA		media = null;
		// TryGetValue leaves media null on a miss, which yields a null prefab.
		dicoMedias.TryGetValue(name, out media);
		return media == null ? null : media.prefab;
	}
	
	public AudioClip	GetMediaAudio(string name)
	{
		MEDIA_AUDIO	media = null;
		dicoMediasAudio.TryGetValue(name, out media);
		return media == null ? null : media.clip;
	}
}
