/*
 * Checks the enemy waves of the Survive 6 emitter: the order in which waves first appear in play,
 * looping paths, column gaps, random rows from alternating sides and the laser enemy. Wave and
 * Group index GameManager's stored prefabs, so most tests spawn parts directly instead of waiting
 * for the emitter.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class WaveTests
{
	// Wave w of the Survive 6 emitter, which sends every kind.
	static GameObject Wave(int w) { return GameManager.instance.enemyForSurvive[5].GetComponent<EnemiEmitterScript>().waveList[w]; }
	/// <summary>
	/// Group g of wave w of the same Survive 6 emitter.
	/// </summary>
	static GameObject Group(int w, int g) { return Play.Group(GameManager.instance.enemyForSurvive[5], w, g); }

	[Fact]
	public void Survive6ShowsEveryKindOfWaveInTurn()
	{
		Play.Level("Survive", 5);
		Play.Do("click ImmortalButton");
		var seen = new List<string>();
		// Sixty 2-second looks cover two minutes of immortal play.
		for (int i = 0; i < 60; i++) seen.Add(Play.Do("wait 2", "look"));
		var all = string.Join("", seen);
		var waves = Regex.Matches(all, @"wave (\w+)\(Clone\)").Cast<Match>().Select(m => m.Groups[1].Value).Distinct();
		// Distinct keeps the order of first appearance, so the waves must first show in this
		// sequence.
		Assert.Equal(new[] { "SimpleWave", "RandomWave", "VerticalWave", "BoxWave", "LineWave", "LaserWave", "WallWave" }, waves);
		foreach (var enemy in new[] { "RedEnemy", "GreenEnemy", "CenterEnemy", "RandomEnemy", "ColumnEnemy", "BoxEnemy", "LoopEnemy", "LoopEnemyReversed", "LineEnemy", "SubEnemy", "LaserEnemy", "StreamEnemy", "WallEnemy" })
			Assert.Contains("enemy " + enemy + "(Clone)", all);
		Assert.DoesNotContain("[exception]", all);
	}

	[Fact]
	public void APathRunsItsLoopSectionAgain()
	{
		Play.Start("GameMain");
		var loop = Group(3, 2).GetComponent<SimpleWaveInit>().prefabs[0].GetComponent<PathMoveBehaviour>();
		var points = loop.waypointArray.Select(t => t.position).ToArray();
		var enemy = Play.Spawn(loop.gameObject, 0, 0).GetComponent<PathMoveBehaviour>();
		Play.Do("look");
		// Waypoints 1 to 3 form the loop section and run twice, giving 0, 1, 2, 3, 1, 2, 3 and
		// then 4.
		Assert.Equal(new[] { 0, 1, 2, 3, 1, 2, 3, 4 }.Select(i => points[i]), enemy.waypointArray.Select(t => t.position));
	}

	[Fact]
	public void AColumnLeavesItsGap()
	{
		Play.Start("GameMain");
		var column = Play.Spawn(Group(2, 0), 0, 0).GetComponent<VerticalLayout>();
		// Rows are found as (y + 0.1) / 1.3, rounded. With crackBottom set to 2, the rows present
		// are 0, 1, 5, 6 and 7, so rows 2 to 4 are the gap.
		column.crackBottom = 2;
		Play.Do("look");
		var rows = column.GetComponentsInChildren<EnemyScript3D>().Select(e => (float)System.Math.Round((e.transform.position.y + 0.1f) / 1.3f)).Distinct().OrderBy(r => r);
		Assert.Equal(new[] { 0f, 1f, 5f, 6f, 7f }, rows);
		var random = Play.Spawn(Group(2, 0), 0, 0);
		Play.Do("look");
		// A column left to pick its own gap still occupies six distinct heights.
		Assert.Equal(6, random.GetComponentsInChildren<EnemyScript3D>().Select(e => e.transform.position.y).Distinct().Count());
	}

	[Fact]
	public void ARandomWaveSendsItsRowsFromAlternateSides()
	{
		Play.Start("GameMain");
		var wave = Play.Spawn(Wave(1), 0, 0).GetComponent<WaveRandom>();
		// Each EmitGroup call sends rows[call] enemies. The first call sends them forward and the
		// second sends them reversed.
		for (int call = 0; call < 2; call++)
		{
			var before = Object.FindObjectsOfType(typeof(PathMoveBehaviour)).ToList();
			wave.EmitGroup();
			var sent = Object.FindObjectsOfType(typeof(PathMoveBehaviour)).Except(before).Cast<PathMoveBehaviour>().ToArray();
			Assert.Equal(wave.rows[call], sent.Length);
			Assert.All(sent, e => Assert.Equal(call == 1, e.reverse));
		}
	}

	[Fact]
	public void TheLaserEnemyHurtsThePlayer()
	{
		Play.Start("GameMain");
		var laser = Group(5, 0).GetComponent<SimpleWaveInit>().prefabs[0];
		// A laser enemy placed at the player's resting height of -0.1 brings hp down to 2 within 3
		// seconds.
		Play.Spawn(laser, -25f, -0.1f);
		var player = GameState.instance.player.GetComponent<PlayerScript>();
		Play.Do("wait 3");
		Assert.Equal(2f, Play.Hp(player));
	}
}
