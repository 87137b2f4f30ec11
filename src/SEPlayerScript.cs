/*
 * Plays sound effects and the title music from one object kept across scene loads. Awake keeps the
 * first instance and destroys later copies. It then sorts the AudioSources on this object and its
 * parents by clip name: a source with no clip plays the one-shot clips, pools serve shot and
 * disenemy, and one source plays the title music. PlaySE and StopSE pick a source by name.
 */
using UnityEngine;
using System.Collections.Generic;

public class SEPlayerScript : MonoBehaviour
{
	private static SEPlayerScript _instance;
	public  static SEPlayerScript instance {
		get {
			if(_instance == null) {
				_instance = FindObjectOfType(typeof(SEPlayerScript)) as SEPlayerScript;
			}
			return _instance;
		}
	}
	
	static GameObject sePlyaer;

	public AudioClip result;
	public AudioClip clear;
	public AudioClip jump;
	public AudioClip button;
	public AudioSource audio;
	public AudioSource titleBgm;

	public List<AudioSource> disenemySrcs;
	private int disenemySrcIndex;
	private int disenemySrcLength;

	public List<AudioSource> shotSrcs;
	private int shotSrcIndex;
	private int shotSrcLength;


	//	======================================================================
	//	 Unity Event Functions.
	//	======================================================================
	
	void Awake()
	{
		// sePlyaer is static, so it outlives the scene change that brings in a second copy of this
		// object. That copy returns before gathering sources.
		if ( !sePlyaer )
		{
			sePlyaer = this.gameObject;
			DontDestroyOnLoad(gameObject);
		}
		else if ( gameObject != sePlyaer )
		{
			Destroy( gameObject );
			return;
		}

		disenemySrcs = new List<AudioSource>();
		var array = this.GetComponentsInParent<AudioSource>();
		foreach ( AudioSource src in array )
		{
			if ( !src.clip )
			{
				audio = src;
				continue;
			}
			switch( src.clip.name )
			{
				case "se_disenemy":
					disenemySrcs.Add( src );
					break;
				case "se_shot":
					// shotSrcs is not created here, so found sources are appended to the list's
					// serialized contents.
					shotSrcs.Add( src );
					break;
				case "bgm_title":
					titleBgm = src;
					break;
			}
		}
    	disenemySrcLength = disenemySrcs.Count;
		shotSrcLength = shotSrcs.Count;
	}
	
	// 始めに呼ばれる処理.
	void Start () {
	}
	
	
	// 毎フレーム呼ばれる処理.
	void Update () {}
	
	
	//	======================================================================
	//	 Member Functions.
	//	======================================================================
	
	public void PlaySE(string seName)
	{
		switch(seName)
		{
		case "bgm_title":
			if(!titleBgm.isPlaying) titleBgm.Play();
			break;
		// These four share one source, so starting one cuts off whichever of them was playing.
		case "clear":
			audio.clip = clear;
			audio.Play();
			break;
		case "result":
			audio.clip = result;
			audio.Play();
			break;
		case "jump":
			audio.clip = jump;
			audio.Play();
			break;
		case "button":
			audio.clip = button;
			audio.Play();
			break;
		case "shot":
			// Pooled sources rotate so sounds can overlap: with three sources the index goes 0, 1,
			// 2, 0. An empty pool plays nothing.
			if ( shotSrcs.Count - 1 >= shotSrcIndex )
			{
				shotSrcs[shotSrcIndex].Play();
				shotSrcIndex = shotSrcIndex < shotSrcLength - 1 ? shotSrcIndex + 1 : 0;
			}
			break;
		case "disenemy":
			if ( disenemySrcs.Count - 1 >= disenemySrcIndex )
			{
				disenemySrcs[disenemySrcIndex].Play();
				disenemySrcIndex = disenemySrcIndex < disenemySrcLength - 1 ? disenemySrcIndex + 1 : 0;
			}
			break;
		}
	}

	public void StopSE(string seName)
	{
		switch(seName)
		{
		case "bgm_title":
			titleBgm.Stop();
			break;

		case "result":
		case "clear":
		    audio.Stop();
			break;
		}
	}
}
