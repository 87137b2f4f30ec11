/*
 * Checks the title scene, the prologue, the level select grid and saved progress, through Play's
 * command log and the LevelSelector, LevelMangerScript and LevelState objects. Progress is stored
 * in PlayerPrefs under levels, one line per opened level, holding a mode number, the level, a flag
 * and the cleared state. Survive is numbered 1, Defeat 2 and AllKill 3. Restarting with the same
 * prefs path is how saved progress is read back.
 */
using System;
using UnityEngine;
using Xunit;
using Mode = LevelSelector.GameMode;

public class TitleAndLevelSelectTests
{
	[Fact]
	public void TitleStartsWithMusicTrackerAndThreeButtons()
	{
		var shown = Play.Start() + Play.Do("look");
		Assert.Contains("[sound] bgm_title", shown);
		// The tracker is given user id 0 at startup.
		Assert.Contains("[tracker] SetUserId 0", shown);
		Assert.Contains("button StartButton\nbutton TutorialButton\nbutton PrologueButton", shown);
	}

	[Fact]
	public void PrologueFadesTheOceanAndGoesBackToTheTitle()
	{
		Play.Start();
		Play.Do("click PrologueButton", "wait 3.5");
		Assert.Equal("Prologue", Application.loadedLevelName);
		// After 3.5 seconds of prologue, Ocean3 has faded to alpha 0 while Ocean1 is still at 1.
		Assert.Equal(0f, Play.Find<SpriteRenderer>("Ocean3").color.a);
		Assert.Equal(1f, Play.Find<SpriteRenderer>("Ocean1").color.a);
		Assert.Contains("[sound] button", Play.Do("click BackButton"));
		Assert.Equal("TitleScene", Application.loadedLevelName);
	}

	[Fact]
	public void LevelSelectDescribesAnOpenLevelAndStartsIt()
	{
		Play.Start();
		var grid = Play.Do("click StartButton", "look");
		// A fresh prefs file leaves only Survive 0 open.
		Assert.Contains("Survive  open     locked   locked   locked   locked   locked\nDefeat   locked", grid);
		Play.Do("level Survive 0");
		Assert.Equal("survive 1  survive 15 seconds", Play.Find<UILabel>("DescriptionLabel").text);
		Assert.Equal(Vector3.zero, GameObject.Find("Footer").transform.position);
		// Selecting the locked Defeat 0 keeps the Survive 0 description and selection, so Start
		// launches Survive 0.
		Play.Do("level Defeat 0");
		Assert.Equal("survive 1  survive 15 seconds", Play.Find<UILabel>("DescriptionLabel").text);
		Play.Do("click StartButton");
		Assert.Equal("GameMain", Application.loadedLevelName);
		Assert.Equal(Mode.Survive, GameManager.instance.gameMode);
		Assert.Equal(0, GameManager.instance.level);
	}

	[Fact]
	public void BackFromLevelSelectDropsTheKeptSelector()
	{
		Play.Start();
		Play.Do("click StartButton", "click BackButton");
		Assert.Equal("TitleScene", Application.loadedLevelName);
		// Going back destroys the kept selector, so its static instance becomes null.
		Assert.Null(LevelSelector.instance);
	}

	[Fact]
	public void ProgressIsSavedAndShownAfterARestart()
	{
		Play.Start();
		LevelMangerScript.instance.setAsCleared(Mode.Survive, 0);
		// Reusing the same prefs path restarts the game with the progress just saved.
		Play.Start(prefs: PlayerPrefs.path);
		var grid = Play.Do("click StartButton", "look");
		Assert.Contains("Survive  cleared  open     locked", grid);
		Assert.Contains("Defeat   open     locked", grid);
		Assert.Contains("AllKill  open     locked", grid);
	}

	[Fact]
	public void LevelStateTextFormAndKey()
	{
		var state = new LevelState();
		// 2 is Defeat, 3 is the level and True is the cleared state. Write returns the same line,
		// and getKey joins the mode number and level with an underscore.
		state.Read("2 3 False True");
		Assert.Equal(Mode.Defeat, state.mode);
		Assert.Equal(3, state.level);
		Assert.True(state.cleared);
		Assert.Equal("2 3 False True", state.Write());
		Assert.Equal("2_3", LevelState.getKey(Mode.Defeat, 3));
	}

	[Fact]
	public void ClearingOpensTheNextLevelsOnce()
	{
		Play.Start(levels: "1 0 False False\n1 5 False False\n");
		var levels = LevelMangerScript.instance;
		// Clearing Survive 0 opens Survive 1, Defeat 0 and AllKill 0 and marks each as new. The
		// new AllKill line is saved as 3 0 False False.
		levels.setAsCleared(Mode.Survive, 0);
		foreach (var opened in new[] { Tuple.Create(Mode.Survive, 1), Tuple.Create(Mode.Defeat, 0), Tuple.Create(Mode.AllKill, 0) })
		{
			Assert.False(levels.isLocked(opened.Item1, opened.Item2));
			Assert.True(levels.isNewUnlocked(opened.Item1, opened.Item2));
		}
		Assert.True(levels.isCleared(Mode.Survive, 0));
		Assert.Contains("3 0 False False", PlayerPrefs.GetString("levels"));

		// Clearing Defeat 0 marks Defeat 1 as new and removes the new mark from Survive 1.
		// Clearing Survive 0 a second time does not restore that mark.
		levels.setAsCleared(Mode.Defeat, 0);
		Assert.True(levels.isNewUnlocked(Mode.Defeat, 1));
		Assert.False(levels.isNewUnlocked(Mode.Survive, 1));
		levels.setAsCleared(Mode.Survive, 0);
		Assert.False(levels.isNewUnlocked(Mode.Survive, 1));

		// Survive 5 is the last level, so clearing it opens nothing. The saved string stays the
		// same and level 6 reports locked.
		var saved = PlayerPrefs.GetString("levels");
		levels.setAsCleared(Mode.Survive, 5);
		Assert.True(levels.isCleared(Mode.Survive, 5));
		Assert.Equal(saved, PlayerPrefs.GetString("levels"));
		Assert.True(levels.isLocked(Mode.Survive, 6));
	}

	[Theory]
	[InlineData("en_US.UTF-8", "survive 15 seconds", "survive as long as possible", "defeat 10 enemies in 90 seconds", "defeat enemies as much as possible in 240 seconds", "defeat all the enemies (1)", "defeat all the enemies as long as possible")]
	[InlineData("ja_JP.UTF-8", "15秒生き残れ", "限界まで生き残れ", "90秒以内に10体倒せ", "限界まで敵を倒せ(240秒)", "全ての敵を倒せ(1体)", "全ての敵を限界まで倒せ")]
	public void MissionTexts(string lang, string survive, string surviveMost, string defeat, string defeatMost, string allKill, string allKillMost)
	{
		// The LANG variable set here selects the language of the mission texts.
		Environment.SetEnvironmentVariable("LANG", lang);
		Assert.Equal(new[] { survive, surviveMost, defeat, defeatMost, allKill, allKillMost }, new[] {
			LevelSelector.getMissionDescription(Mode.Survive, 0), LevelSelector.getMissionDescription(Mode.Survive, 5),
			LevelSelector.getMissionDescription(Mode.Defeat, 0), LevelSelector.getMissionDescription(Mode.Defeat, 5),
			LevelSelector.getMissionDescription(Mode.AllKill, 0), LevelSelector.getMissionDescription(Mode.AllKill, 5) });
	}
}
