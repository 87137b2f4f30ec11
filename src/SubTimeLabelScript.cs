using UnityEngine;

public class SubTimeLabelScript : MonoBehaviour {
	
	public float remainSec;
	UILabel label;
	
	void Start() {
		remainSec = GameManager.instance.subGoalNum;
		label = gameObject.GetComponent<UILabel>();
		UpdateText();
	}
	
	void Update () {
		// The countdown waits until enemies start emitting.
		if( GameManager.instance.beatCount <= GameManager.startEmitCount ) return;

		remainSec -= Time.deltaTime;
		// Runs out once the time drops below zero, then ends the game as PlayerScript does at hp 0.
		// GameState's flag ignores the calls on later frames.
		if( remainSec < 0 ){
			if( GameManager.instance.level == LevelSelector.SCORE_ATTACK_LEVEL ){
				GameState.instance.OnGameOver();
			}else{
				GameState.instance.OnFailure();
			}
		}else{
			UpdateText();
		}
	}

	void UpdateText(){
		var time = remainSec;
		// Displays minutes:seconds:hundredths; 75.456 shows as "01:15:45".
		var minute = Mathf.Floor(time / 60f);
		time -= minute * 60f;
		var sec = Mathf.Floor(time);
		time -= sec;
		var mil = Mathf.Floor(time*100f);
		label.text = minute.ToString().PadLeft(2, '0') + ":" + sec.ToString().PadLeft(2, '0') + ":" + mil.ToString().PadLeft(2, '0');
	}
	
	public string GetScore(){
		return (((int)((GameManager.instance.subGoalNum - remainSec) * 100f))/100f).ToString() + "sec";
	}
}
