/*
 * Button handlers for the game and result screens: retry, back, title, level select, sharing, and
 * one that adds 9999 hp to the player. Retry creates a LevelSelector when none exists, then copies
 * the current mode and level into it before loading the game scene. Sharing builds localized text,
 * with a best score for the score attack level and otherwise a clear message with the one-based
 * level. It appends a store link for the current platform and opens a Twitter or LINE share URL
 * with it.
 */
using UnityEngine;
using System;

public class UIHandler : MonoBehaviour {
	public GameObject levelSelectorPrefab;

	// Use this for initialization
	void Start () {
	
	}

	void Retry(){
		SEPlayerScript.instance.StopSE("result");
		SEPlayerScript.instance.StopSE("clear");
		// LevelSelector.instance is read on the next lines, so the instantiated prefab must
		// register itself as the instance.
		if(LevelSelector.instance == null){
			Instantiate(levelSelectorPrefab);	
		}
		LevelSelector.instance.mode = GameManager.instance.gameMode;
		LevelSelector.instance.level = GameManager.instance.level;
		Application.LoadLevel("GameMain");
	}

	void GoBack(){
		SEPlayerScript.instance.PlaySE("button");
		// Tutorial play returns to the title and destroys the tutorial label; normal play returns
		// to level select.
		if(GameManager.instance.isTutorial){
			Destroy(TutorialLabel.instance.gameObject);
			Destroy(TutorialLabel.instance);
			Application.LoadLevel("TitleScene");
		}else{
			Application.LoadLevel("LevelSelect");
		}
	}

	void GoTitle(){
		SEPlayerScript.instance.PlaySE("button");
		Application.LoadLevel("TitleScene");
	}

	void GoLevelSelect(){
		SEPlayerScript.instance.StopSE("result");
		SEPlayerScript.instance.StopSE("clear");
		Application.LoadLevel("LevelSelect");
	}

	string getClearShareText(){
		string txt = String.Empty;
		if(Application.systemLanguage == SystemLanguage.Japanese){
			switch (GameManager.instance.gameMode) {
				case LevelSelector.GameMode.Survive:
					// level is zero-based, so level 0 is shown as level 1.
					txt += "Surviveレベル" +(GameManager.instance.level+1);
					break;
				case LevelSelector.GameMode.Defeat:
					txt += "Defeatレベル" + (GameManager.instance.level+1);
					break;
				case LevelSelector.GameMode.AllKill:
					txt += "Exterminateレベル" + (GameManager.instance.level+1);
					break;
				// Unknown modes add nothing, leaving only the clear suffix and the link.
				default:
					break;
			}
			txt += "をクリア！";
			txt += " " + GetDowloadURL();
		}else{
			txt += "Cleared ";
			switch (GameManager.instance.gameMode) {
				case LevelSelector.GameMode.Survive:
				txt += "Survive Level" +(GameManager.instance.level+1)+"!";
					break;
				case LevelSelector.GameMode.Defeat:
					txt += "Defeat Level" + (GameManager.instance.level+1)+"!";
					break;
				case LevelSelector.GameMode.AllKill:
					txt += "Exterminate Level" + (GameManager.instance.level+1)+"!";
					break;
				default:
					break;
			}
			txt += " " + GetDowloadURL();
		}
		
		return txt;
	}

	string getShareText(){
		// Reads the score text from the ResultScoreLabel object, so this needs that label in the
		// scene.
		var score = GameObject.Find("ResultScoreLabel").GetComponent<UILabel>().text;
		
		string txt = string.Empty;
		
		switch (GameManager.instance.gameMode) {
		case LevelSelector.GameMode.Survive:
			if(Application.systemLanguage == SystemLanguage.Japanese){
				txt = "「可能な限り生き残れ」"+"ベストスコア:"+score;
			}else{
				txt = "'Survive' bect score: "  + score;
			}
			break;
		case LevelSelector.GameMode.Defeat:
			if(Application.systemLanguage == SystemLanguage.Japanese){
				txt = "「可能な限り敵を倒せ」"+"ベストスコア:"+score+string.Empty;
			}else{
				txt = "'Defeat' best score: " + score + " enemies";
			}
			break;
		case LevelSelector.GameMode.AllKill:
			if(Application.systemLanguage == SystemLanguage.Japanese){
				txt = "「全ての敵を倒せ」"+"ベストスコア:"+score;
			}else{
				txt ="'Exterminate' best score: "  + score;
			}
			break;
		default:
			break;
		}

		txt += " " + GetDowloadURL();

		return txt;
	}

	string GetDowloadURL(){
		if(Application.platform == RuntimePlatform.Android){
			return "https://play.google.com/store/apps/details?id=net.obtebex.jelry";
		}else
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			return "https://itunes.apple.com/us/app/jelry/id934722276?l=ja&ls=1&mt=8";
		}
		// Other platforms get an empty link, leaving only a trailing space in the share text.
		return String.Empty;
	}

	void ShareOnTwitter(){
		// The score attack level shares a best score; every other level shares a clear message.
		if(GameManager.instance.level == LevelSelector.SCORE_ATTACK_LEVEL){
			// The text and hashtag are URL-escaped so they fit into the tweet query parameter.
			Application.OpenURL("http://twitter.com/intent/tweet?text=" +
		                    	WWW.EscapeURL(getShareText() + " #jeLRy"));
		}else{
			Application.OpenURL("http://twitter.com/intent/tweet?text=" +
		                    	WWW.EscapeURL(getClearShareText()+ " #jeLRy"));
		}
	}

	void ShareOnLine(){
		if(GameManager.instance.level == LevelSelector.SCORE_ATTACK_LEVEL){
			// The message is escaped as UTF-8, so Japanese text reaches LINE intact.
			Application.OpenURL("http://line.naver.jp/R/msg/text/?" + 
		                    	WWW.EscapeURL(getShareText(),System.Text.Encoding.UTF8));
		}else{
			Application.OpenURL("http://line.naver.jp/R/msg/text/?" + 
		                    	WWW.EscapeURL(getClearShareText(),System.Text.Encoding.UTF8));
		}
	}

	void BeImmortal(){
		GameState.instance.player.GetComponent<PlayerScript>().addHp(9999);
	}
}
