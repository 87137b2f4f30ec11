/*
 * Shows the Survive timer, which starts after the lead-in beats. It counts down from goalNum and
 * clears the game below zero, or in score attack counts up with no end.
 */
using UnityEngine;

public class TimeLabelScript : MonoBehaviour {

	public float remainSec;
	UILabel label;

	void Start() {
		remainSec = GameManager.instance.goalNum;
		label = gameObject.GetComponent<UILabel>();
		UpdateText();
	}
	
	void Update () {
		if( GameManager.instance.beatCount <= GameManager.startEmitCount ) return;
		
		if( GameManager.instance.level == LevelSelector.SCORE_ATTACK_LEVEL ){
			remainSec += Time.deltaTime;
			UpdateText();
		}else{
			remainSec -= Time.deltaTime;
			if( remainSec < 0 ){
				GameState.instance.OnClear();
			}else{
				UpdateText();
			}
		}
	}
	
	void UpdateText(){
		var time = remainSec;
		// Splits seconds into mm:ss:hundredths, so 75.5 gives 01:15:50.
		var minute = Mathf.Floor(time / 60f);
		time -= minute * 60f;
		var sec = Mathf.Floor(time);
		time -= sec;
		var mil = Mathf.Floor(time*100f);
		label.text = minute.ToString().PadLeft(2, '0') + ":" + sec.ToString().PadLeft(2, '0') + ":" + mil.ToString().PadLeft(2, '0');
	}
	
	public string GetScore(){
		if( GameManager.instance.level == LevelSelector.SCORE_ATTACK_LEVEL ){
			return (((int)(remainSec * 100f))/100f).ToString() + "sec";
		}else{
			// Reports elapsed time truncated to hundredths, so a goal of 30 with 12.5 left gives
			// 17.5sec.
			return (((int)((GameManager.instance.goalNum - remainSec) * 100f))/100f).ToString() + "sec";
		}
	}
}
