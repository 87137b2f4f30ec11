/*
 * Keeps the chosen game mode and level across scene loads. In the LevelSelect scene it also builds
 * the button grid from lock and clear state held by LevelMangerScript. OnLevelSelect stores a
 * choice and fills the footer with text from getMissionDescription, and OnLevelStart then loads
 * GameMain, where this surviving object still holds mode and level. The footer tween stays off
 * until a level is picked.
 */
using UnityEngine;

public class LevelSelector : MonoBehaviour {

	private static LevelSelector _instance;
	/// <summary>
	/// This is the index of the open-ended score attack level. Lower levels have a fixed goal, and
	/// the grid shows levels 0 to this value inclusive.
	/// </summary>
	public static int SCORE_ATTACK_LEVEL = 5;

	public static LevelSelector instance {
		get{
			if(_instance == null){
				_instance = GameObject.FindObjectOfType<LevelSelector>();
			}
			return _instance;
		}
	}
	
	public enum GameMode{ Survive = 1, Defeat = 2, AllKill =3};
	public GameObject buttonCleared;
	public GameObject buttonUnlocked;
	public GameObject buttonLocked;

	public GameMode mode;
	public int level;

	void Awake(){
		DontDestroyOnLoad (this);

		if (Application.loadedLevelName == "LevelSelect") {
			GameObject.Find("Footer").GetComponent<TweenAlpha>().enabled = false;
		}
	}

	// Use this for initialization
	void Start () {

		// The title music is requested in every scene this object starts in, before the scene
		// check.
		SEPlayerScript.instance.PlaySE ("bgm_title");

		if (Application.loadedLevelName != "LevelSelect") {
			return;		
		}

		int i = 0;
		// There is one row per GameMode in declaration order and six buttons per row; for example,
		// the Defeat row (i 1) at level 5 sits at x 1.2, y 0.26 before parenting.
		foreach(GameMode gameMode in System.Enum.GetValues(typeof(GameMode))){
			for(int j=0; j<= SCORE_ATTACK_LEVEL; j++){

				GameObject obj;

				float y = -0.1f + 0.36f * i;

				Vector3 pos = new Vector3(0.36f * j - 0.6f, y, 0);
				// Locked buttons skip the setup below, which gives the other buttons a click
				// target and their mode and level.
				if(LevelMangerScript.instance.isLocked(gameMode, j)){
					obj = (GameObject)Instantiate(buttonLocked, pos, Quaternion.identity);
				}else{
					if(LevelMangerScript.instance.isCleared(gameMode, j)){
						obj = (GameObject)Instantiate(buttonCleared, pos, Quaternion.identity);
					}else{
						obj = (GameObject)Instantiate(buttonUnlocked, pos, Quaternion.identity);
						// Only newly unlocked levels keep their pulsing alpha and scale tweens.
						if(!LevelMangerScript.instance.isNewUnlocked(gameMode, j)){
							obj.GetComponent<TweenAlpha>().enabled = false;
							obj.GetComponent<TweenScale>().enabled = false;
						}
					}
					obj.GetComponent<UIButtonMessage>().target = obj;
					LevelButtonScript lbs = obj.GetComponent<LevelButtonScript>();
					lbs.mode = gameMode;
					lbs.level = j;
				}

				obj.transform.parent = GameObject.Find("Panel").transform;
				Vector3 defaultScale = obj.transform.localScale;
				obj.transform.localScale = new Vector3(defaultScale.x / 360, defaultScale.y / 360, defaultScale.z / 360);
			}
			i++;
		}
		// This is called only after every button has read isNewUnlocked, so clearing cannot affect
		// the highlighting in this build of the grid.
		LevelMangerScript.instance.ClearUnlockState ();

		float asp = (float)Screen.width / Screen.height;
		// Screens narrower than 3:2, for example 4:3 at about 1.33, get a manual UI height of 800.
		if (asp < 1.5f) {
			Object.FindObjectOfType<UIRoot>().manualHeight = 800;
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	public static string getMissionDescription(GameMode _mode, int _level){
		int goalNum = GameManager.getGoalNum(_mode, _level);

		string missionDesc = string.Empty;
		switch (_mode) {
		case GameMode.Survive:
			if(Application.systemLanguage == SystemLanguage.Japanese){
				// Levels below SCORE_ATTACK_LEVEL get text built from the goal numbers, and the
				// score attack level gets open-ended text. The system language chooses between
				// Japanese and English.
				if(_level < SCORE_ATTACK_LEVEL){
					missionDesc = goalNum + "秒生き残れ";
				}else{
					missionDesc = "限界まで生き残れ";
				}
			}else{
				if(_level < SCORE_ATTACK_LEVEL){
					missionDesc = "survive " + goalNum + " seconds"; 
				}else{
					missionDesc = "survive as long as possible"; 
				}
			}
			break;
			
		case GameMode.Defeat:
			if(Application.systemLanguage == SystemLanguage.Japanese){
				if(_level < SCORE_ATTACK_LEVEL){
					missionDesc = GameManager.getSubGoalNum(_mode, _level) + "秒以内に" + goalNum + "体倒せ";
				}else{
					missionDesc = "限界まで敵を倒せ(" + GameManager.getSubGoalNum(_mode, _level) + "秒)"; 
				}
			}else{
				if(_level < SCORE_ATTACK_LEVEL){
					missionDesc = "defeat " + goalNum + " enemies in " + GameManager.getSubGoalNum(_mode, _level) + " seconds";
				}else{
					missionDesc = "defeat enemies as much as possible in " + GameManager.getSubGoalNum(_mode, _level) + " seconds"; 
				}
			}
			break;
			
		case GameMode.AllKill:
			if(Application.systemLanguage == SystemLanguage.Japanese){
				if(_level < SCORE_ATTACK_LEVEL){
					missionDesc = "全ての敵を倒せ(" + GameManager.getGoalNum(_mode, _level) + "体)";
				}else{
					missionDesc = "全ての敵を限界まで倒せ"; 
				}
			}else{
				if(_level < SCORE_ATTACK_LEVEL){
					missionDesc = "defeat all the enemies (" + GameManager.getGoalNum(_mode, _level) + ")";
				}else{
					missionDesc = "defeat all the enemies as long as possible";
				}
			}
			break;
		}
		return missionDesc;
	}

	public void OnLevelSelect(GameMode _mode, int _level){
		mode = _mode;
		level = _level;

		string modeDesc = string.Empty;
		switch (mode) {
		case GameMode.Survive:
			modeDesc = "survive";
			break;
			
		case GameMode.Defeat:
			modeDesc = "defeat";
			break;
			
		case GameMode.AllKill:
			modeDesc = "exterminate";
			break;
		}

		GameObject descObj = GameObject.Find ("DescriptionLabel");
		UILabel descLabel = descObj.GetComponent<UILabel> ();
		// Levels are shown starting from 1, so Defeat level 0 begins with defeat 1, then two
		// spaces and the mission text.
		descLabel.text = modeDesc + " " + (level+1) + "  " + getMissionDescription(mode, level);

		GameObject obj = GameObject.Find ("Footer");
		// The footer is moved to the origin and its alpha tween is re-enabled and reset so that it
		// shows again.
		obj.transform.position = new Vector3 (0, 0, 0);
		GameObject.Find ("Footer").GetComponent<TweenAlpha> ().enabled = true;
		GameObject.Find ("Footer").GetComponent<TweenAlpha> ().Reset ();
	}

	public void OnLevelStart(){
		SEPlayerScript.instance.PlaySE ("button");
		Application.LoadLevel ("GameMain");
	}

	public void GoTitle(){
		Application.LoadLevel ("TitleScene");
	}
}
