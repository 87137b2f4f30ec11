/*
 * Runs a step-by-step tutorial. Awake blocks enemy and cell emission, stops the label fade and
 * schedules ShowTutorial after one second. Each ShowTutorial call sets the label text for the
 * current step in Japanese or English by system language, and may re-enable an emitter. It then
 * advances the step and either reschedules itself after that step's delay or, when the delay is
 * -1, waits until CountUpTrigger has been called the step's goal number of times. A call after
 * step 8 destroys the object.
 */
using UnityEngine;

public class TutorialLabel : MonoBehaviour {
	static TutorialLabel _instance;
	
	int tutorialStep;
	
	GameObject cellEmitter;
	
	//タップの回数
	int triggerCount; 
	
	//今のステップを何回カウントしたらクリア
	int triggetGoal;
	/// <summary>
	/// Finds the first TutorialLabel in the scene on first use and caches it; stays null if none
	/// exists.
	/// </summary>
	public static TutorialLabel instance {
		get {
			if (_instance == null)
				_instance = GameObject.FindObjectOfType(typeof(TutorialLabel)) as TutorialLabel;
			return _instance;
		}
	}
	
	/// <summary>
	/// Holds the next step to show, because ShowTutorial increments it after showing the current
	/// one.
	/// </summary>
	public int step {
		get {
			return tutorialStep;
		}
	}
	
	void Awake(){
		GameManager.instance.canEmitEnemy = false;
		
		cellEmitter = GameObject.Find ("CellEmitter");
		CellEmitterScript.instance.canEmit = false;
		GameObject.Find ("TutorialLabelGroup").GetComponent<TweenAlpha>().enabled = false;
		
		Invoke ("ShowTutorial", 1);
	}

	// Use this for initialization
	void Start () {
		print ("tutorial start");
		GameState.instance.player.GetComponent<PlayerScript> ().addHp(98);
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	public void CountUpTrigger(){
		triggerCount++;
		
		// Equality means only the call that reaches the goal advances the tutorial, and
		// ShowTutorial then resets the count to zero. Before step 0 is shown the goal is still
		// zero, so early calls do nothing.
		if(triggerCount == triggetGoal){
			ShowTutorial();
		}
	}
	
	void ShowTutorial(){
		triggerCount = 0;
		
		// 再び表示するためのスクリプトの表示位置リセット
		GameObject TutorialText = GameObject.Find ("TutorialLabelGroup");
		
		// Steps 1 and 4 set no new text, so the fade is not restarted; other steps recentre the
		// label group and replay its alpha tween.
		if (tutorialStep != 1 && tutorialStep != 4) {
			TutorialText.GetComponent<TweenAlpha> ().transform.position = new Vector3 (0, 0, 0);
			TutorialText.GetComponent<TweenAlpha> ().Reset ();
			TutorialText.GetComponent<TweenAlpha>().enabled = true;
		}
		
		float nextTime = 5.0f;
		switch (tutorialStep){
			case 0:
				if(Application.systemLanguage == SystemLanguage.Japanese){
					GameObject.Find ("TutorialLabel").GetComponent<UILabel> ().text = "画面右半分をタップでジャンプ";	
				}else{
					GameObject.Find ("TutorialLabel").GetComponent<UILabel> ().text = "Tap right side of the screen to jump.";
				}
				// -1 stops rescheduling; five CountUpTrigger calls move on to step 1.
				nextTime = -1;
				triggetGoal = 5;
				break;
			
			case 1:
				
				// Moves the label group far below the view instead of disabling it, so step 2 can
				// recentre and show it again.
				TutorialText.GetComponent<TweenAlpha> ().transform.position = new Vector3 (0, -1000, 0);

				nextTime = 1.0f;
				CellEmitterScript.instance.canEmit = true;
				break;
			case 2:
				if(Application.systemLanguage == SystemLanguage.Japanese){
					GameObject.Find ("TutorialLabel").GetComponent<UILabel> ().text = "画面左半分をタップでショット";	
				}else{
					GameObject.Find ("TutorialLabel").GetComponent<UILabel> ().text = "Tap left side of the screen to shoot.";
				}
				nextTime = -1;
				triggetGoal = 3;
				break;
			
			case 3:
				if(Application.systemLanguage == SystemLanguage.Japanese){
					GameObject.Find ("TutorialLabel").GetComponent<UILabel> ().text = "敵がやってきました。ショットを撃って迎撃して下さい";
				}else{
					GameObject.Find ("TutorialLabel").GetComponent<UILabel> ().text = "Enemies are coming. Shoot and defeat.";
				}
				nextTime = 1;
				break;
			case 4:
				
				nextTime = 6.5f;
				GameManager.instance.canEmitEnemy = true;
				break;
			
			case 5:
				if(Application.systemLanguage == SystemLanguage.Japanese){
					GameObject.Find ("TutorialLabel").GetComponent<UILabel> ().text = "今度は右からやってきました。青い紋章は右にショットを撃てます";
				}else{
					GameObject.Find ("TutorialLabel").GetComponent<UILabel> ().text = "Next, enemies are coming from right. Blue crests becomes shots to right.";
				}
				nextTime = 8.0f;
				break;
				
				
			case 6:
				if(Application.systemLanguage == SystemLanguage.Japanese){
					GameObject.Find ("TutorialLabel").GetComponent<UILabel> ().text = "黄色い紋章は衝撃波で周辺に攻撃します";
				}else{
					GameObject.Find ("TutorialLabel").GetComponent<UILabel> ().text = "Yellow crests become shockwave and you can attack around you.";
				}
				nextTime = 8.0f;
				break;
			
			case 7:
				if(Application.systemLanguage == SystemLanguage.Japanese){
					GameObject.Find ("TutorialLabel").GetComponent<UILabel> ().text = "速い敵や、大量の敵は、迎撃せずに回避に集中した方が得策です";
				}else{
					GameObject.Find ("TutorialLabel").GetComponent<UILabel> ().text = "It's better to dodge when enemies are speedy or many.";
				}
				nextTime = 14.0f;
				break;
			
			case 8:
				if(Application.systemLanguage == SystemLanguage.Japanese){
					GameObject.Find ("TutorialLabel").GetComponent<UILabel> ().text = "チュートリアルは以上です。左上の\"back\"で戻って下さい";
				}else{
					GameObject.Find ("TutorialLabel").GetComponent<UILabel> ().text = "Tulorial is over. Tap \"back\" to end.";
				}
				nextTime = -1.0f;
				
				break;

			// Reached only after step 8; its goal is still 3 from step 2, so three more
			// CountUpTrigger calls end here.
			default:
				Destroy(this.gameObject);
				return;
		}
		
		tutorialStep ++;
		
		if (nextTime != -1) {
			Invoke ("ShowTutorial", nextTime);
		}
		
	}
}
