/*
 * Drives the game end to end through the Play helper, which starts a scene with a fresh prefs
 * file, feeds it text commands such as wait, key, click and look, and returns what was printed.
 * Each test asserts on that log, on live singletons such as GameState, GameManager and
 * EnemiEmitterScript, or on component fields read after the commands have run. Play.Level goes
 * through the title and the level select so that GameManager holds the chosen mode and level. The
 * tests run one after another because they share scene state and one static output writer.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Colour = EnemyScript3D.ElementColor;
using Mode = LevelSelector.GameMode;

public class GameTests
{
	/// <summary>
	/// Returns true only when an object with that name exists and Game.OnScreen reports it visible.
	/// A missing object makes Find return null, whose implicit bool is false, so OnScreen is never
	/// called for it.
	/// </summary>
	static bool Shown(string name) { var g = GameObject.Find(name); return g && Game.OnScreen(g); }

	[Fact]
	public void AGameStartedAloneIsDefeat6WithMissionWavesCellsAndJumps()
	{
		// Starting GameMain directly skips the level select and leaves the default mission, shown
		// as the 240-second defeat text, which matches getSubGoalNum(Defeat, 5) = 240.
		var shown = Play.Start("GameMain") + Play.Do("wait 1.2", "look");
		Assert.Contains("[sound] bgm_main", shown);
		Assert.Contains("label LevelLabel: defeat enemies as much as possible in 240 seconds", shown);
		Assert.DoesNotContain("label TimeLabel", shown);
		// No wave exists 1.2 seconds in, but one does a second later, so the first emission falls
		// between 1.2 and 2.2 seconds.
		Assert.Null(EnemiEmitterScript.instance.currentWave);
		Play.Do("wait 1");
		Assert.Equal("SimpleWave(Clone)", EnemiEmitterScript.instance.currentWave.name);
		Play.Do("wait 5");
		Assert.Equal(9, GameObject.FindGameObjectsWithTag("Cell").Length);
		var player = GameState.instance.player.transform;
		// A space press plays the jump sound and lifts the player above y 1 within 0.2 seconds.
		// Two more seconds bring it back to rest at y -0.1, the height the damage test uses for
		// the centre.
		Assert.Contains("[sound] jump", Play.Do("key space", "wait 0.2"));
		Assert.True(player.position.y > 1f);
		Play.Do("wait 2");
		Assert.Equal(-0.1f, player.position.y, 3);
	}

	[Fact]
	public void Survive0ClearsAndOpensTheNextLevels()
	{
		// With levels set to null the prefs file has no saved grid, so only Survive 0 starts open.
		Play.Level("Survive", 0, levels: null);
		// Immortality keeps the player alive, so 20 seconds outlast the 15-second Survive 0 goal.
		var shown = Play.Do("click ImmortalButton", "wait 20", "look");
		Assert.Contains("label ClearLabel: Clear", shown);
		Assert.Contains("[sound] clear", shown);
		var grid = Play.Do("click LevelSelectButton", "look");
		// Clearing Survive 0 marks Survive 1, Defeat 0 and AllKill 0 as new.
		Assert.Contains("Survive  cleared  new      locked", grid);
		Assert.Contains("Defeat   new      locked", grid);
		Assert.Contains("AllKill  new      locked", grid);
	}

	[Fact]
	public void Defeat0ClearsAtTenKillsByPushingCells()
	{
		Play.Level("Defeat", 0);
		Play.Do("click ImmortalButton");
		// Presses z every half second to push cells, for at most 180 rounds. That is 90 seconds,
		// the Defeat 0 time limit.
		for (int i = 0; i < 180 && !Shown("Clear"); i++) Play.Do("key z", "wait 0.5");
		Assert.True(Shown("Clear"));
		// The count is zero-padded to two digits and shown over the goal of 10.
		Assert.Equal("10/10", Play.Find<UILabel>("DefeatLabel").text);
		Assert.True(LevelMangerScript.instance.isCleared(Mode.Defeat, 0));
	}

	[Fact]
	public void Defeat0LeftAloneFailsWhenTheTimeRunsOut()
	{
		Play.Level("Defeat", 0);
		// 93 seconds passes the 90-second limit, so the mission fails, and a failure result shows
		// no share button.
		var shown = Play.Do("click ImmortalButton", "wait 93", "look");
		Assert.Contains("label ResultFailureLabel: failure", shown);
		Assert.DoesNotContain("button tweet", shown);
		Assert.False(Shown("Clear"));
		Assert.False(LevelMangerScript.instance.isCleared(Mode.Defeat, 0));
	}

	[Fact]
	public void AllKill0ClearsWhenItsEnemyIsShotAndFailsWhenItGetsThrough()
	{
		Play.Level("AllKill", 0);
		// AllKill 0 has a goal of one enemy. Shooting runs for up to 40 rounds, which is 20
		// seconds.
		for (int i = 0; i < 40 && !Shown("Clear"); i++) Play.Do("key z", "wait 0.5");
		Assert.Equal("01/01", Play.Find<UILabel>("DefeatLabel").text);
		Assert.True(Shown("Clear"));

		// Replays the level without firing, so the single enemy gets through. Immortality ensures
		// the failure comes from the mission rule and not from the player dying.
		Play.Level("AllKill", 0);
		Assert.Contains("label ResultScoreLabel: 0kill", Play.Do("click ImmortalButton", "wait 20", "look"));
		Assert.True(Shown("ResultFailureLabel"));
	}

	[Fact]
	public void Survive5EndsInGameOverWithItsSecondsAndSharesThem()
	{
		// Survive 5 has goal 0 and no immortality here, so the run ends when the player dies. The
		// result is a seconds score with no failure label.
		Play.Level("Survive", 5);
		Play.Do("wait 60");
		var score = Play.Find<UILabel>("ResultScoreLabel").text;
		Assert.Matches(@"^\d+(\.\d+)?sec$", score);
		Assert.False(GameObject.Find("ResultFailureLabel"));
		Assert.Contains("[url] http://twitter.com/intent/tweet?text=" + WWW.EscapeURL("'Survive' bect score: " + score + "  #"), Play.Do("click tweet"));
	}

	[Fact]
	public void RetryPlaysTheSameLevelAgain()
	{
		Play.Level("AllKill", 0);
		// After the level has ended, Retry restores the same mode and level with a zeroed count
		// and a game that is not over.
		Play.Do("wait 20", "click RetryButton");
		Assert.Equal(Mode.AllKill, GameManager.instance.gameMode);
		Assert.Equal(0, GameManager.instance.level);
		Assert.Equal("00/01", Play.Find<UILabel>("DefeatLabel").text);
		Assert.False(GameState.instance.IsGameOver);
	}

	[Fact]
	public void GoalTables()
	{
		// Collects the goals of levels 0 to 5 for a mode. Level 5 has goal 0 in every mode, which
		// are the open-ended missions. For Defeat the sub goal is the time limit in seconds, for
		// example 90 at level 0.
		Func<Mode, int[]> goals = m => Enumerable.Range(0, 6).Select(l => GameManager.getGoalNum(m, l)).ToArray();
		Assert.Equal(new[] { 15, 30, 60, 90, 120, 0 }, goals(Mode.Survive));
		Assert.Equal(new[] { 10, 30, 60, 120, 200, 0 }, goals(Mode.Defeat));
		Assert.Equal(new[] { 1, 6, 12, 20, 36, 0 }, goals(Mode.AllKill));
		Assert.Equal(new[] { 90, 60, 60, 120, 180, 240 }, Enumerable.Range(0, 6).Select(l => GameManager.getSubGoalNum(Mode.Defeat, l)));
		Assert.Equal(0, GameManager.getSubGoalNum(Mode.Survive, 0));
	}

	[Fact]
	public void APushTakesTheTouchingCellsOfItsColourOnce()
	{
		Play.Start("GameMain");
		Play.Do("wait 4");
		// Sorting by height gives a bottom-to-top order. Painting Red, Red, Green, Red, Red means
		// the run of cells[1]'s colour is cells[0] and cells[1], and the Green cell cuts it off.
		var cells = GameObject.FindGameObjectsWithTag("Cell").OrderBy(c => c.transform.position.y).Select(c => c.GetComponent<CellScript>()).ToArray();
		Assert.Equal(9, cells.Length);
		var colours = new[] { Colour.Red, Colour.Red, Colour.Green, Colour.Red, Colour.Red };
		for (int i = 0; i < cells.Length; i++) cells[i].color = i < colours.Length ? colours[i] : Colour.Center;
		// onPushed returns 2, the number of cells taken. Cells 3 and 4 are Red but lie beyond the
		// Green cell, so they stay unpushed.
		Assert.Equal(2, cells[1].onPushed());
		Assert.Equal(new[] { true, true, false, false }, cells.Take(4).Select(c => c.pushed));
		Play.Do("wait 0.2");
		var shots = UnityEngine.Object.FindObjectsOfType(typeof(ShotScript_v2)).Cast<ShotScript_v2>().ToArray();
		// Each taken cell fires one shot, and the run length of 2 becomes the shot size.
		Assert.Equal(2, shots.Length);
		Assert.All(shots, s => { Assert.Equal(Colour.Red, s.color); Assert.Equal(2, s.size); });
	}

	[Fact]
	public void A3DCellPushTakesItsRow()
	{
		Play.Start();
		// Three bare cells at x 5 with heights 0, 0.5 and 3. Pushing the lowest takes the one 0.5
		// above it but not the one at 3.
		var cells = new[] { 0f, 0.5f, 3f }.Select(y =>
		{
			var g = new GameObject("Cell3D");
			g.tag = "Cell";
			g.transform.position = new Vector3(5f, y, 0f);
			g.AddComponent<Rigidbody>();
			return g.AddComponent<Cell3DScript>();
		}).ToArray();
		cells[0].onPushed();
		Assert.Equal(new[] { true, true, false }, cells.Select(c => c.pushed));
	}

	[Fact]
	public void AShotHurtsItsColourAndCentreEnemiesUpToItsLife()
	{
		Play.Start("GameMain");
		// Enemy kinds come from group 0 of wave 0 of the fifth AllKill emitter. The test uses kind
		// 0 as the centre enemy, kind 1 as red and kind 2 as green.
		var kinds = Play.Group(GameManager.instance.enemyForAllKill[4], 0, 0).GetComponent<SimpleWaveInit>().prefabs;
		var prefab = CellEmitterScript.instance.cellObjList[0].GetComponent<CellScript>().shotL;
		var shot = Play.Spawn(prefab, 0, 50).GetComponent<ShotScript_v2>();
		// Traces a Red shot with life 3. Green stays at 5 hp, Red drops from 2 to 0, the centre
		// enemy drops from 5 to 4, and the private life reaches 0. A further hit still takes the
		// centre enemy from 4 to 3.
		shot.setShotColor(Colour.Red, 3);
		Func<int, int, EnemyScript3D> enemy = (kind, hp) => { var e = Play.Spawn(kinds[kind], 0, 60 + kind).GetComponent<EnemyScript3D>(); e.hp = hp; return e; };
		EnemyScript3D green = enemy(2, 5), red = enemy(1, 2), centre = enemy(0, 5);
		// The short wait lets the spawned objects initialise before their colliders are used.
		Play.Do("wait 0.05");
		foreach (var e in new[] { green, red, centre }) shot.SendMessage("OnTriggerEnter", e.collider);
		Assert.Equal(5, green.hp);
		Assert.Equal(0, red.hp);
		Assert.Equal(4, centre.hp);
		Assert.Equal(0, (int)Play.Private(shot, "life"));
		shot.SendMessage("OnTriggerEnter", centre.collider);
		Assert.Equal(3, centre.hp);

		var delayed = Play.Spawn(prefab, 0, 50).GetComponent<ShotScript_v2>();
		delayed.setShotColor(Colour.Red, 1);
		// With a waitTime of 0.3, the shot's sound arrives within the next half second.
		delayed.waitTime = 0.3f;
		Assert.Contains("[sound] se_shot", Play.Do("wait 0.5"));
	}

	[Fact]
	public void ThePlayerIsHurtOnlyAtTheCentreHalfASecondApartAndDiesByMode()
	{
		Play.Level("Defeat", 0);
		var player = GameState.instance.player.GetComponent<PlayerScript>();
		// The second call comes within half a second of the first and is ignored, leaving hp at 2.
		player.takeDamage(1);
		player.takeDamage(1);
		Assert.Equal(2f, Play.Hp(player));
		Play.Do("wait 0.6");
		// At x 1 the player is off the centre and takes no damage. Back at x 0, 2 damage is enough
		// to end the Defeat run as a failure.
		player.transform.position = new Vector3(1f, -0.1f, 0f);
		player.takeDamage(1);
		Assert.Equal(2f, Play.Hp(player));
		player.transform.position = new Vector3(0f, -0.1f, 0f);
		player.takeDamage(2);
		Play.Do("look");
		Assert.True(Shown("ResultFailureLabel"));
		Assert.False(Shown("tweet"));

		// In the default game the same death produces a share button instead of a failure label.
		Play.Start("GameMain");
		GameState.instance.player.GetComponent<PlayerScript>().takeDamage(3);
		Play.Do("look");
		Assert.False(GameObject.Find("ResultFailureLabel"));
		Assert.True(Shown("tweet"));
	}

	[Fact]
	public void LabelFormats()
	{
		Play.Level("Defeat", 0);
		// A count of 7 against a goal of 10 shows as 07/10.
		GameState.instance.addDefeatCount(7);
		Assert.Equal("07/10", Play.Find<UILabel>("DefeatLabel").text);
		var sub = Play.Find<SubTimeLabelScript>("SubTimeLabel");
		// UpdateText renders 75.456 seconds as minutes, seconds and hundredths: 01:15:45. GetScore
		// reports the time used out of the 90-second limit: 90 - 75.456 = 14.544, shown as
		// 14.54sec.
		sub.remainSec = 75.456f;
		sub.SendMessage("UpdateText");
		Assert.Equal("01:15:45", sub.GetComponent<UILabel>().text);
		Assert.Equal("14.54sec", sub.GetScore());

		Play.Start("GameMain");
		// Without a goal the count is padded to four digits: 0012.
		GameState.instance.addDefeatCount(12);
		Assert.Equal("0012", Play.Find<UILabel>("DefeatLabel").text);

		Play.Level("Survive", 1);
		var time = Play.Find<TimeLabelScript>("TimeLabel");
		// Survive 1 has a goal of 30, so 12.5 seconds left gives 30 - 12.5 = 17.5sec.
		time.remainSec = 12.5f;
		Assert.Equal("17.5sec", time.GetScore());
	}

	[Fact]
	public void TheEmitterStartsTheNextWaveEveryEightCallsAndCountsItsLoops()
	{
		Play.Start("GameMain");
		var emitter = EnemiEmitterScript.instance;
		var names = emitter.waveList.Select(w => w.name + "(Clone)").ToArray();
		// Each wave lasts eight calls. Call c shows wave c/8 modulo the wave count, with loop
		// count c/8/count. With three waves, for example, call 24 returns to wave 0 with loop
		// count 1. The bound runs one call past the last wave so the wrap is checked.
		for (int call = 0; call <= emitter.waveList.Length * 8; call++)
		{
			emitter.EmitEnemyGroup();
			Assert.Equal(names[call / 8 % names.Length], emitter.currentWave.name);
			Assert.Equal(call / 8 / names.Length, GameManager.instance.waveLoopCount);
		}
	}

	[Theory]
	[InlineData("en_US.UTF-8", "Cleared Survive Level1! ", "Cleared Defeat Level3! ", "Cleared Exterminate Level5! ", "'Survive' bect score: 9sec ", "'Defeat' best score: 9 enemies ", "'Exterminate' best score: 9 ")]
	[InlineData("ja_JP.UTF-8", "Surviveレベル1をクリア！ ", "Defeatレベル3をクリア！ ", "Exterminateレベル5をクリア！ ", "「可能な限り生き残れ」ベストスコア:9sec ", "「可能な限り敵を倒せ」ベストスコア:9 ", "「全ての敵を倒せ」ベストスコア:9 ")]
	public void ShareTextsByModeAndLanguage(string lang, string survive, string defeat, string allKill, string surviveBest, string defeatBest, string allKillBest)
	{
		Play.Start("GameMain", lang: lang);
		var ui = UnityEngine.Object.FindObjectOfType<UIHandler>();
		// Invokes a non-public, parameterless UIHandler instance method by name through
		// reflection.
		Func<string, string> call = m => (string)typeof(UIHandler).GetMethod(m, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(ui, null);
		var manager = GameManager.instance;
		GameObject.Find("GameOver").transform.position = Vector3.zero;
		var texts = new[] { Mode.Survive, Mode.Defeat, Mode.AllKill }.SelectMany((m, i) =>
		{
			manager.gameMode = m;
			// Levels 0, 2 and 4 appear one-based in the clear text, as Level1, Level3 and Level5.
			manager.level = i * 2;
			// The best-score text reads this label, so Survive is given 9sec and the other modes
			// 9.
			Play.Find<UILabel>("ResultScoreLabel").text = i == 0 ? "9sec" : "9";
			return new[] { call("getClearShareText"), call("getShareText") };
		});
		Assert.Equal(new[] { survive, surviveBest, defeat, defeatBest, allKill, allKillBest }, texts);
	}
}
