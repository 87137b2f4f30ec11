/*
 * Runs the play scene's setup and beat clock. Awake takes mode and level from LevelSelector, or
 * falls back to score-attack Defeat. It then hides the labels that mode does not use, spawns the
 * level's enemy prefab and looks up its goals. Update compares the AudioSource's play position in
 * samples with the next beat's sample count. On each beat it emits enemies and releases queued
 * shots, and it stops once GameState turns off isCharacrerActive.
 */
using UnityEngine;
using System.Collections.Generic;

//	直接再生中のサンプル数を取得し
//	BPMから計算できる指定のサンプル数に達したらコールバックを呼ぶ

[RequireComponent(typeof(AudioSource))]
public class GameManager : MonoBehaviour {

	private static GameManager _instance;
	public static GameManager instance {
		get {
			if(_instance == null){
				_instance = FindObjectOfType(typeof(GameManager)) as GameManager;
			}
			return _instance;
		}
	}

	/// <summary>
	/// Gives the goal per mode and level: seconds to survive for Survive, and kills for Defeat and
	/// AllKill, as read by the time and defeat labels. Any other mode or level falls through to 0.
	/// </summary>
	public static int getGoalNum(LevelSelector.GameMode gameMode, int level){
		switch(gameMode){
		case LevelSelector.GameMode.Survive:
			switch(level){
			case 0:
				return 15;
			case 1:
				return 30;
			case 2:
				return 60;
			case 3:
				return 90;
			case 4:
				return 120;
			}
			break;
		case LevelSelector.GameMode.Defeat:
			switch(level){
			case 0:
				return 10;
			case 1:
				return 30;
			case 2:
				return 60;
			case 3:
				return 120;
			case 4:
				return 200;
			}
			break;
		case LevelSelector.GameMode.AllKill:
			switch(level){
			case 0:
				return 1;
			case 1:
				return 6;
			case 2:
				return 12;
			case 3:
				return 20;
			case 4:
				return 36;
			}
			break;
		}
		return 0;
	}

	/// <summary>
	/// Only Defeat has a sub goal, the time limit counted down by the sub time label. Every other
	/// mode, or a level outside 0-5, gives 0.
	/// </summary>
	public static int getSubGoalNum(LevelSelector.GameMode gameMode, int level){
		switch(gameMode){
		case LevelSelector.GameMode.Defeat:
			switch(level){
			case 0:
				return 90;
			case 1:
				return 60;
			case 2:
				return 60;
			case 3:
				return 120;
			case 4:
				return 180;
			case 5:
				return 240;
			}
			break;
		}
		return 0;
	}
	
	/// <summary>
	/// Beats up to this count are a lead-in: no enemies or shots fire and the timers do not run
	/// until beatCount passes it.
	/// </summary>
	public static int startEmitCount = 3;
	
	public float bps = 0.5f;
	public GameObject player = null;
	public GameObject fish = null;
	public float beatCount = 0;				// 現在のビート数.
	private float sampleRate = 44100f;	// audioのサンプリングレート.
	private float preTimeSamples = 0;		// 前回のビート時のtimeSamples.
	public List<CellScript> waitingShots;
	public GameObject tutorial;

	public int goalNum;
	public int subGoalNum;
	public LevelSelector.GameMode gameMode;
	public int level;

	public int				loopCount;		// 曲を一周した回数.
	public int				waveLoopCount;	// ウェーブの周回カウント.

	public bool canEmitEnemy = true;

	public static bool enableItem;
	
	void Awake()
	{
		if(TitleManager.gameMode == "tutorial"){
			Instantiate(tutorial);
			isTutorial = true;
		}
	
		if(TitleManager.instance) Destroy(TitleManager.instance);

		// Mode and level are copied from the carried-over LevelSelector, which is then destroyed.
		if(LevelSelector.instance){
			gameMode = LevelSelector.instance.mode;
			level = LevelSelector.instance.level;
			Destroy(LevelSelector.instance.gameObject);
			Destroy(LevelSelector.instance);
		}else if(isTutorial){
			gameMode = LevelSelector.GameMode.Defeat;
			level = LevelSelector.SCORE_ATTACK_LEVEL;
			GameObject.Find("SubTimeLabel").SetActive(false);
		}else{
			gameMode = LevelSelector.GameMode.Defeat;
			level = LevelSelector.SCORE_ATTACK_LEVEL;
		}

		// GameObject.Find only sees active objects, so hiding the unused labels here changes what
		// GameState.Start finds later. Each enemy array needs an entry at index level.
		switch (gameMode){
		case LevelSelector.GameMode.Survive:
			GameObject.Find("DefeatLabel").SetActive(false);
			GameObject.Find("SubTimeLabel").SetActive(false);
			Instantiate( enemyForSurvive[level] );
			break;
		case LevelSelector.GameMode.Defeat:
			GameObject.Find("TimeLabel").SetActive(false);
			if(isTutorial){
				Instantiate( enemyForTutorial );
			}else{
				Instantiate( enemyForDefeat[level] );
			}
			break;
		case LevelSelector.GameMode.AllKill:
			GameObject.Find("TimeLabel").SetActive(false);
			GameObject.Find("SubTimeLabel").SetActive(false);
			Instantiate( enemyForAllKill[level] );
			break;
		}
		goalNum = GameManager.getGoalNum(gameMode, level);
		subGoalNum = GameManager.getSubGoalNum(gameMode, level);

		var ratio = (float)Screen.width / Screen.height;
		if( ratio < 1.5f ) FindObjectOfType<UIRoot>().manualHeight = 670;
	}
	
	//	======================================================================
	//	 Unity Event Functions.
	//	======================================================================

	// 始めに呼ばれる処理.
	void Start () {
		player = GameObject.Find("Player");
		waitingShots = new List<CellScript>();
		SEPlayerScript.instance.StopSE( "bgm_title" );
	}
	
	
	// 毎フレーム呼ばれる処理.
	void Update () {
		if( !GameState.instance.isCharacrerActive ) return;
	
		// 指定回数ループした.
		if(audio.timeSamples < preTimeSamples) {
			beatCount = 1;
			loopCount++;
		}
		// 次のbeat数のタイミング(timeSamples）を計算する処理
		float beatSamples = bps * beatCount * sampleRate + 0 * sampleRate;

		// サンプル数が次の拍のタイミングにきたら
		if ( audio.timeSamples >= beatSamples) {
			if( loopCount == 0 && beatCount == 1 && !isTutorial ){
				LabelEffect.instance.PlayLineAndLabelEffect( LevelSelector.getMissionDescription(gameMode, level) );
			}else if( beatCount > startEmitCount ){
				// Enemies come on every fourth beat. Every shot queued since the last beat fires
				// on this one, and then the queue is emptied.
				if ( beatCount % 4 == 0 && canEmitEnemy ) EnemiEmitterScript.instance.EmitEnemyGroup();
				for( var i = 0; i < waitingShots.Count; i++ ){
					waitingShots[i].becomeShot();
				}
				
				waitingShots.Clear();
			}
			beatCount++;

			// timeSation値を取得
			preTimeSamples = audio.timeSamples;
		}
	}
	
	//	======================================================================
	//	 Game Objects.
	//	======================================================================

	// 魚を生成する処理.
	void generateBgFish()
	{
		// Spawns one background fish that moves toward x -55, z 40 over 24 s but is destroyed
		// after 6.5 s. The method then schedules itself again 10 s later.
		var f = (GameObject)Instantiate(fish);
		iTween.MoveTo(f , iTween.Hash("x", -55f, "z", 40f, "time", 24f, "oncomplete", "OnFishComp", "oncompletetarget", gameObject, "easing", iTween.EaseType.easeInQuint));
		Destroy( f, 6.5f );
		Invoke("generateBgFish", 10f);
	}

	void OnFishComp()
	{
	}
	
	public bool isTutorial;
	public GameObject[] enemyForSurvive;
	public GameObject[] enemyForDefeat;
	public GameObject[] enemyForAllKill;
	public GameObject enemyForTutorial;
}
