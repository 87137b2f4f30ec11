/*
 * Holds the end-of-game flow for a play scene. Start turns off the header and clear-label tweens
 * and finds the defeat label. Gameplay scripts then report kills and score here, and one of
 * OnGameOver, OnFailure or OnClear ends the run. Each ending calls OnClose to freeze the player,
 * enemies and music, plays its sound and moves its result panel to the origin.
 */
using UnityEngine;

public class GameState : MonoBehaviour
{
	private static GameState _instance;
	public  static GameState instance {
		get {
			if(_instance == null) {
				_instance = FindObjectOfType(typeof(GameState)) as GameState;
			}
			return _instance;
		}
	}
	
	private int score;
	private UILabel scoreLabel;

	public GameObject player;
	public GameObject resultLabelEffect;
	public DefeatLabelScript defeatLabel;
	
	private bool gameOver;
	
	// true of false.
	// キャラクターを操作することができるか
	// Result画面の後始末に使われている
	public bool isCharacrerActive = true;

	//	======================================================================
	//	 Unity Event Functions.
	//	======================================================================

	// 最初のフレームが実行される前に呼ばれる処理.
	void Start()
	{
		updateScoreText();

		GameObject.Find("Header").GetComponent<TweenAlpha>().enabled = false;
		// GameManager.Awake hides DefeatLabel in Survive before this runs, so defeatLabel stays
		// null there and addDefeatCount does nothing.
		if(GameObject.Find("DefeatLabel")) defeatLabel = GameObject.Find("DefeatLabel").GetComponent<DefeatLabelScript>();
		GameObject.Find("ClearLabel").GetComponent<TweenAlpha>().enabled = false;
		GameObject.Find("ClearLabel").GetComponent<TweenScale>().enabled = false;

		Application.targetFrameRate = 60;
	}

	// 毎フレーム実行される処理.
	void Update()
	{
	}
	
	
	//	======================================================================
	//	 Member Functions.
	//	======================================================================
	
	public bool IsGameOver{
	get {
		return this.gameOver;
	} }
	
	/// <summary>
	/// Kills go to the defeat label, which can end the game through OnClear.
	/// </summary>
	public void addDefeatCount(int s){
		if(defeatLabel) defeatLabel.addDefeatCount(s);
	}

	// Scoreを加算する処理.
	public void addScore(int s)
	{
		score += s;
		
		updateScoreText();
	}

	public void OnGameOver()
	{
		// The three end handlers share this flag, so only the first of them acts. The timers keep
		// calling their end handler every frame once their time runs out.
		if ( gameOver ) return;
		
		gameOver = true;
		OnClose();
		SEPlayerScript.instance.PlaySE( "result" );
		UpdateScoreLable();
		// Game over hides the failure caption, while OnFailure hides the tweet and line objects
		// instead. Both move the shared GameOver panel into view.
		GameObject.Find("ResultFailureLabel").SetActive(false);
		GameObject.Find("GameOver").transform.position = new Vector3(0f, 0f, 0f);
		
		Instantiate(resultLabelEffect, new Vector3(0f, 5f, 0f), Quaternion.identity);
	}

	/// <summary>
	/// Survive scores by the time label's seconds, while Defeat and AllKill score by kill count,
	/// e.g. 42kill.
	/// </summary>
	private void UpdateScoreLable(){
		switch(GameManager.instance.gameMode){
		case LevelSelector.GameMode.Survive:
			GameObject.Find ("ResultScoreLabel").GetComponent<UILabel>().text = GameObject.Find ("TimeLabel").GetComponent<TimeLabelScript>().GetScore();
			break;
		case LevelSelector.GameMode.Defeat:
		case LevelSelector.GameMode.AllKill:
			GameObject.Find ("ResultScoreLabel").GetComponent<UILabel>().text = FindObjectOfType<DefeatLabelScript>().defeatCount + "kill";
			break;
		}
	}
	
	public void OnFailure()
	{
		if ( gameOver ) return;
		
		gameOver = true;
		OnClose();
		SEPlayerScript.instance.PlaySE( "result" );
		UpdateScoreLable();
		GameObject.Find("tweet").SetActive(false);
		GameObject.Find("line").SetActive(false);
		GameObject.Find("GameOver").transform.position = new Vector3(0f, 0f, 0f);
		
		Instantiate(resultLabelEffect, new Vector3(0f, 5f, 0f), Quaternion.identity);
	}

	public void OnClear()
	{
		if ( gameOver ) return;
		
		gameOver = true;
		OnClose();
		SEPlayerScript.instance.PlaySE( "clear" );
		GameObject.Find("Clear").transform.position = new Vector3(0f, 0f, 0f);
		GameObject.Find("ClearLabel").GetComponent<TweenAlpha>().enabled = true;
		GameObject.Find("ClearLabel").GetComponent<TweenScale>().enabled = true;
		LabelEffect.instance.PlayLineEffect(2f);
		
		// The clear is recorded per mode and level only when LevelMangerScript.instance is set.
		if(LevelMangerScript.instance) LevelMangerScript.instance.setAsCleared(GameManager.instance.gameMode, GameManager.instance.level);
	}

	/// <summary>
	/// Turning isCharacrerActive off stops GameManager's beat loop. The player script and every
	/// EnemyBehaviourBase are disabled, the player's velocity is zeroed and the main camera's
	/// AudioSource is stopped.
	/// </summary>
	void OnClose(){
		isCharacrerActive = false;
		FindObjectOfType<PlayerScript>().enabled = false;
		player.rigidbody.velocity = Vector3.zero;
		
		EnemyBehaviourBase[] enemies = FindObjectsOfType(typeof(EnemyBehaviourBase)) as EnemyBehaviourBase[];
		foreach(EnemyBehaviourBase enemy in enemies)
		{
		    enemy.enabled = false;
		}
		
		GameObject.Find("Header").GetComponent<TweenAlpha>().enabled = true;
		Camera.main.GetComponentInParent<AudioSource>().Stop();
	}

	// ポイント表示を更新する処理.
	private void updateScoreText()
	{
	}
}
