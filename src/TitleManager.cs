using UnityEngine;

/// <summary>
/// Kept across scenes by DontDestroyOnLoad. gameMode is static, so the chosen mode survives scene
/// loads.
/// </summary>
public class TitleManager : MonoBehaviour {
	public static string gameMode = "default";
	public static GameObject instance;

	void Awake(){
		// A manager kept from an earlier visit to the title or prologue is replaced by this one.
		if(instance) Destroy(instance);
		instance = gameObject;
		DontDestroyOnLoad(this);
	}

	// Use this for initialization
	void Start () {
		SEPlayerScript.instance.PlaySE("bgm_title");
		// Returning to the title discards any LevelSelector kept from an earlier run.
		if(LevelSelector.instance){
			Destroy(LevelSelector.instance.gameObject);
			Destroy(LevelSelector.instance);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    //メインへ移動  
    void OnClick() {

		SEPlayerScript.instance.PlaySE("button");
		gameMode = "main";
		Application.LoadLevel("LevelSelect");
	}

	void OnTutorial(){
		SEPlayerScript.instance.PlaySE("button");
		gameMode = "tutorial";
		Application.LoadLevel("GameMain");
	}

	void GoPrologue(){
		Application.LoadLevel("Prologue");
	}

	void GoTitle(){
		SEPlayerScript.instance.PlaySE("button");
		Application.LoadLevel("TitleScene");
	}
}
