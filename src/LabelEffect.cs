/*
 * Plays a level banner: two line objects slide across the screen in opposite directions, and half
 * a second later a label shows the stored text while two alpha tweens replay. The instance is
 * found in the scene the first time it is asked for, then cached.
 */
using UnityEngine;

public class LabelEffect : MonoBehaviour {

	private static LabelEffect _instance;

	public static LabelEffect instance {
		get{
			if(_instance == null){
				_instance = GameObject.FindObjectOfType<LabelEffect>();
			}
			return _instance;
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private string labelText;

	public void PlayLineAndLabelEffect(string text){
		labelText = text;
		PlayLineEffect ();
		// PlayLabelEffect is invoked by name after the lines start, so labelText has to be set
		// before this call.
		Invoke ("PlayLabelEffect", 0.5f);
	}

	public void PlayLineEffect(float offsetY = 0f){
		GameObject lineZure = GameObject.Find ("LevelLabelEffect1");
		lineZure.transform.position = new Vector3 (10f, offsetY + 4.3f, 0f);
		lineZure.MoveTo (new Vector3 (-15f, offsetY + 4.3f, 0f), 3f);
		GameObject lineHurry = GameObject.Find ("LevelLabelEffect2");
		lineHurry.transform.position = new Vector3 (-10f, offsetY + 5.89f, 0f);
		lineHurry.MoveTo (new Vector3 (15f, offsetY + 5.89f, 0f), 3f);
	}

	private void PlayLabelEffect(){
		UILabel label = GameObject.Find ("LevelLabel").GetComponentInParent<UILabel> ();
		label.text = labelText;
		// This needs at least two TweenAlpha components in the label's parents, and each one is
		// reset before it replays.
		label.GetComponentsInParent<TweenAlpha> () [0].Reset ();
		label.GetComponentsInParent<TweenAlpha> () [1].Reset ();
		label.GetComponentsInParent<TweenAlpha> () [0].Play (true);
		label.GetComponentsInParent<TweenAlpha> () [1].Play (true);
	}
}
