/*
 * Keeps one background-music object alive across scene loads: a later copy is destroyed while the
 * kept one plays or audio is paused; otherwise it takes over, plays and persists.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class BGMScript : MonoBehaviour {
	
	private static BGMScript s_instance = null;

	public static BGMScript GetInstance()
	{
		return s_instance;
	}

	private void Awake()
	{
		if(s_instance != null)
		{
			if(s_instance.audio.isPlaying || AudioListener.pause)
			{
				// Destroy the new copy
				Destroy (this.gameObject);
				return;
			}
		}
		
		s_instance = this;
		audio.Play();
		DontDestroyOnLoad(this.gameObject); // The gameobject belongs to the scene root
	}
	
	private void OnDestroy()
	{
		if(this == s_instance)
		{
			s_instance = null;
		}
	}
	
}
