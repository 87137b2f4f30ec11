/*
 * Keeps one saved record per unlocked mode and level, stored in PlayerPrefs as text lines that
 * LevelState writes and reads. A single instance lives across scene loads and reads those lines on
 * Awake. setAsCleared marks a level cleared, unlocks what comes next and saves, and the query
 * methods answer from the in-memory dictionary.
 */
using UnityEngine;

using System.IO;
using System.Text;
using System.Collections.Generic;

public class LevelMangerScript : MonoBehaviour {
	static LevelMangerScript _instance;
	
	public static LevelMangerScript instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<LevelMangerScript>();
			}
			return _instance;
		}
	}

	private static string LevelKey="levels";

	private Dictionary<string, LevelState> levelStates;

	static GameObject levelManager;

	/// <summary>
	/// Keys unlocked by the latest setAsCleared call; held only in memory, so these marks are lost
	/// on restart.
	/// </summary>
	private List<string> newUnclocked;


	void Awake(){
		// The first instance claims the static slot and persists; any later copy destroys itself
		// before loading anything.
		if (!levelManager) {
			levelManager=gameObject;
			DontDestroyOnLoad(gameObject);
		}else{
			if(gameObject!=levelManager){
				Destroy(gameObject);
				return;
			}
		}
		newUnclocked=new List<string>();
		levelStates=new Dictionary<string, LevelState>();
		Load ();
	}

	// Use this for initialization
	void Start () {
	
	}

	public void Save(){
		StringBuilder sb=new StringBuilder ();
		foreach (LevelState state in levelStates.Values) {
			sb.AppendLine(state.Write());
			print(state.Write());
		}
		PlayerPrefs.SetString (LevelKey, sb.ToString ());
		PlayerPrefs.Save ();
	}

	public void Load(){
		// With nothing saved, the default is one entry: Survive level 0, unlocked, not cleared.
		string LevelString=PlayerPrefs.GetString (LevelKey, getDefaultValue());
		StringReader reader = new StringReader (LevelString);
		for (;;) {
			string line=reader.ReadLine();
			if(line!=null){
				line=line.Trim();
			}
			// Both end of input (null) and a blank line stop reading, so later lines are ignored.
			if(string.IsNullOrEmpty(line)){
				break;
			}
			LevelState state=new LevelState();
			state.Read(line);
			// Add throws on a repeated key, so a saved string listing one mode and level twice
			// fails to load.
			levelStates.Add(LevelState.getKey(state.mode, state.level), state);
		}
	}

	private string getDefaultValue(){
		StringBuilder sb=new StringBuilder ();
		sb.AppendLine ((int)LevelSelector.GameMode.Survive + " 0 false false");
		return sb.ToString ();
	}

	public bool isLocked(LevelSelector.GameMode mode, int level){
		string key=LevelState.getKey(mode, level);
		if( levelStates.ContainsKey(key)){
			return levelStates[key].locked;
		}
		// A level with no entry counts as locked; entries come only from Load and Unlock.
		return true;
	}

	public bool isCleared(LevelSelector.GameMode mode, int level){
		string key=LevelState.getKey(mode, level);
		if( levelStates.ContainsKey(key)){
			return levelStates[key].cleared;
		}
		return false;
	}

	public bool isNewUnlocked(LevelSelector.GameMode mode, int level){
		string key=LevelState.getKey(mode, level);
		if (newUnclocked.Contains (key)) {
			return true;
		}
		return false;
	}

	public void ClearUnlockState(){
		newUnclocked.Clear ();
	}

	/**
	 * ステージクリア時に呼ぶメソッド 
	 */
	public void setAsCleared(LevelSelector.GameMode mode, int level){
		if (newUnclocked == null) {
			newUnclocked = new List<string> ();
		}else{
			newUnclocked.Clear();
		}
		string key=LevelState.getKey(mode, level);
		// The level must already have an entry, because the indexer throws on a missing key.
		levelStates [key].cleared = true;

		//スコアアタックは除く
		if (level < LevelSelector.SCORE_ATTACK_LEVEL) {
			//バトルロイヤルの1ならルール解放
			if(mode==LevelSelector.GameMode.Survive && level==0){
				Unlock(LevelSelector.GameMode.Survive, 1);
				Unlock(LevelSelector.GameMode.Defeat, 0);
				Unlock(LevelSelector.GameMode.AllKill, 0);
			}else{
				Unlock(mode, level+1);
			}
			// At or above SCORE_ATTACK_LEVEL nothing is unlocked, and the cleared flag is not
			// saved until a later Save.
			Save ();
		}

	}

	private void Unlock(LevelSelector.GameMode mode, int level){
		string key = LevelState.getKey (mode, level);
		// An existing entry is left as it is, so clearing a level again never marks the next one
		// as new.
		if (!levelStates.ContainsKey (key)) {
			LevelState state=new LevelState();
			state.mode=mode;
			state.level=level;
			levelStates.Add (key, state);
			newUnclocked.Add(key);
		}
	}
}
