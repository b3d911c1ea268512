/*
 * Registry of named prefabs and audio clips, filled from inspector lists and indexed into
 * dictionaries in Awake. A new instance destroys and replaces the previous one. Lookups return
 * null for unknown names.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MediaManager : MonoBehaviour
{
	public static MediaManager manager;
	
	[Serializable]
	public class MEDIA
	{
		public string name;
		public GameObject prefab;
	}
	
	public List<MEDIA> listMedias = new List<MEDIA>();

	Dictionary<string, MEDIA> dicoMedias = new Dictionary<string, MEDIA>();
	
	[Serializable]
	public class MEDIA_AUDIO
	{
		public string name;
		public AudioClip clip;
	}
	
	public List<MEDIA_AUDIO> listMediasAudio = new List<MEDIA_AUDIO>();

	Dictionary<string, MEDIA_AUDIO> dicoMediasAudio = new Dictionary<string, MEDIA_AUDIO>();

	void Awake()
	{
		if(manager)
		{
			// Unlike a keep-first singleton, the newest instance wins here, and the older one's
			// GameObject is destroyed.
			Destroy(manager.gameObject);
		}
		
		manager = this;
		
		foreach(MEDIA media in listMedias)
		{
			// Dictionary.Add throws on a duplicate key, so names must be unique within each list.
			dicoMedias.Add(media.name, media);
		}
		
		foreach(MEDIA_AUDIO media in listMediasAudio)
		{
			dicoMediasAudio.Add(media.name, media);
		}
	}
	
	public void MediaManagerIsReady()
	{
		// Forwards readiness to AthleticEvent through SendMessage, which calls its
		// MediaManagerIsReady method.
		AthleticEvent.manager.SendMessage("MediaManagerIsReady");
	}
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	public GameObject GetMedia(string name)
	{
		MEDIA media = null;
		
		dicoMedias.TryGetValue(name, out media);
		
		return (media == null ? null : media.prefab);
	}
	
	public AudioClip GetMediaAudio(string name)
	{
		MEDIA_AUDIO media = null;
		
		dicoMediasAudio.TryGetValue(name, out media);
		
		return (media == null ? null : media.clip);
	}
}
