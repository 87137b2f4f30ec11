/*
 * Counts kills toward the level's goal on a UILabel and clears the game once the count reaches
 * that goal. In score attack the goal is int.MaxValue, so the label only counts.
 */
using UnityEngine;

public class DefeatLabelScript : MonoBehaviour
{
	public int defeatGoal;
	public int defeatCount;
	UILabel label;
	
	void Start ()
	{
		if( GameManager.instance.level == LevelSelector.SCORE_ATTACK_LEVEL ){
			defeatGoal = int.MaxValue;
		}else{
			defeatGoal = GameManager.instance.goalNum;
		}
		label = gameObject.GetComponent<UILabel>();
		updateLabelText();
	}
	
	void Update ()
	{
	}

	public void addDefeatCount( int count ){
		defeatCount += count;
		updateLabelText();
		// Reaching the goal clears the game.
		if( defeatCount >= defeatGoal ){
			GameState.instance.OnClear();
		}
	}

	void updateLabelText(){
		if( GameManager.instance.level == LevelSelector.SCORE_ATTACK_LEVEL ){
			// Score attack shows a four-digit count such as 0042; other levels show count/goal
			// such as 07/30.
			label.text = defeatCount.ToString().PadLeft(4, '0');
		}else{
			label.text = defeatCount.ToString().PadLeft(2, '0') + "/" +defeatGoal.ToString().PadLeft(2, '0');
		}
	}
}
