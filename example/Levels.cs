// The example's GameMain prefabs and level data: cells, shots, enemies, groups and waves, and for
// each mode and level an emitter; one design scaled by level, and the tutorial's emitter.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Colour = EnemyScript3D.ElementColor;

public static partial class Scenes
{
	/// <summary>
	/// Prefabs made by Prepare and read by Shot and Enemy, so Prepare has to run before either is
	/// called in a GameMain build; each GameMain build replaces them with new ones.
	/// </summary>
	static GameObject effect, item;

	/// <summary>
	/// The z slot carries a delay in seconds: Group start positions use it, while Enemy paths take
	/// only x and y of each point.
	/// </summary>
	static Vector3 At(float x, float y, float delay = 0f) { return new Vector3(x, y, delay); }
	// Heights of the stacked cells, so that shots meet enemies there.
	static float Row(int r) { return -0.1f + 1.3f * r; }
	/// <summary>
	/// Path speed for a level, as percentsPerSecond of PathMoveBehaviour: level 0 gives 0.08, level
	/// 3 gives 0.11 and level 5 gives 0.13.
	/// </summary>
	static float Speed(int level) { return 0.08f + 0.01f * level; }

	static void Prepare()
	{
		// Prefab returns the same object it is given, so effect and item stay usable as references
		// after they leave the scene.
		effect = Prefab(Obj("Effect"));
		// The item's components are added before Prefab, but since Prefab hands back the same
		// object, adding them afterwards would change the prefab as well.
		item = Obj("Item");
		item.AddComponent<ItemScript>();
		item.AddComponent<Collider>().isTrigger = true;
		item.AddComponent<SpriteRenderer>();
		Prefab(item);
	}

	static GameObject Shot(string name, Colour colour = Colour.White, int level = 0)
	{
		var go = Obj(name);
		var shot = go.AddComponent<ShotScript_v2>();
		shot.shockWave = effect;
		shot.color = colour;
		// One number sets both level and size; BurstShot in GameMain passes 1, and the cell shots
		// keep 0.
		shot.level = shot.size = level;
		// Gravity is off, so the body moves only by the velocity and forces that scripts give it.
		go.AddComponent<Rigidbody>().useGravity = false;
		go.AddComponent<Collider>().isTrigger = true;
		go.AddComponent<TrailRenderer>();
		go.AddComponent<SpriteRenderer>();
		return Prefab(go);
	}

	static GameObject Cell()
	{
		var go = Obj("Cell");
		// The "Cell" tag is how Program's look command finds the stacked cells.
		go.tag = "Cell";
		var cell = go.AddComponent<CellScript>();
		cell.shotL = Shot("ShotRed");
		cell.shotR = Shot("ShotGreen");
		cell.shockWave = Shot("ShotCenter");
		go.AddComponent<Rigidbody2D>();
		// This is a solid box with a Rigidbody2D, so falling cells come to rest on what is below
		// them. Its height of 1.3 equals the Row spacing: on the Floor, whose top is at -1.25 +
		// 0.5 = -0.75, a cell's centre lands at -0.75 + 0.65 = -0.1, which is Row(0), and the next
		// cell's centre lands at 1.2, which is Row(1).
		var box = go.AddComponent<Collider2D>();
		box.size = new Vector3(1.2f, 1.3f, 1f);
		box.sharedMaterial = new PhysicsMaterial2D();
		go.AddComponent<SpriteRenderer>();
		return Prefab(go);
	}

	// An enemy; with a speed it follows waypoints from its place (by default 24 to the right).
	static GameObject Enemy(string name, Colour colour, float speed, bool reverse, bool removeInRight, params Vector3[] path)
	{
		// Enemy does not call Prefab itself, so that callers can add components first; each caller
		// then wraps the result in Prefab.
		var go = Obj(name);
		go.tag = "Enemy";
		var e = go.AddComponent<EnemyScript3D>();
		e.elementColor = colour;
		e.autoRemoveInRight = removeInRight;
		// Both effect fields get the one shared effect prefab.
		e.bubbleEffect = e.hitEffectSrc = effect;
		e.item = item;
		go.AddComponent<Collider>().isTrigger = true;
		go.AddComponent<Rigidbody>().useGravity = false;
		// With a speed of zero or less, the enemy gets no PathMoveBehaviour and stays where it is
		// placed, unless the caller adds other movement, as LineEnemy does.
		if (speed <= 0f) return go;
		// The default path runs 24 units to the right of the start.
		if (path.Length == 0) path = new[] { At(0f, 0f), At(24f, 0f) };
		var move = go.AddComponent<PathMoveBehaviour>();
		move.percentsPerSecond = speed;
		move.reverse = reverse;
		// Each waypoint is a child object at (x, y) under the enemy, so the path is given relative
		// to the enemy. Prefab later takes these children out of the scene together with their
		// enemy.
		move.waypointArray = path.Select((p, i) => Obj("wp" + i, p.x, p.y, go.transform).transform).ToArray();
		return go;
	}

	// A group that places its enemies (start position, z the delay), removed after its life.
	static GameObject Group(string name, int life, GameObject[] enemies, params Vector3[] at)
	{
		var go = Obj(name);
		var init = go.AddComponent<SimpleWaveInit>();
		init.prefabs = enemies;
		init.startPos = at;
		// A life of 0 or less adds no EnemyGroupScript, so such a group has no timed removal;
		// AllKillWave uses this.
		if (life > 0) go.AddComponent<EnemyGroupScript>().DestroyTime = life;
		return Prefab(go);
	}

	// A wave is called eight times: one group (or a pause) each.
	static GameObject Wave(string name, params GameObject[] groups)
	{
		var go = Obj(name);
		// Null entries in groups are the pauses.
		go.AddComponent<WaveBehaviour>().enemyGroups = groups;
		return Prefab(go);
	}

	static GameObject Emitter(string name, params GameObject[] waves)
	{
		var go = Obj(name);
		// The waves are listed in the order they are given.
		go.AddComponent<EnemiEmitterScript>().waveList = waves;
		return Prefab(go);
	}

	// Survive and Defeat: level L sends the first L + 2 kinds of wave, faster at higher levels.
	static GameObject[] Waves(int level)
	{
		float s = Speed(level);
		// The kinds are factories, so a kind's prefabs are only built when the level uses that
		// kind.
		var kinds = new List<Func<GameObject>>
		{
			() => {
				// Three enemies start at rows 0, 1 and 2, at 0, 0.5 and 1 second. The green one
				// runs its path reversed and is not removed on the right.
				var g = Group("SimpleGroup", 15, new[] { Prefab(Enemy("RedEnemy", Colour.Red, s, false, true)), Prefab(Enemy("GreenEnemy", Colour.Green, s, true, false)), Prefab(Enemy("CenterEnemy", Colour.Center, s, false, true)) },
					At(-12f, Row(0)), At(-12f, Row(1), 0.5f), At(-12f, Row(2), 1f));
				// The same group fills every other slot, so the eight calls give four groups and
				// four pauses.
				return Wave("SimpleWave", g, null, g, null, g, null, g, null);
			},
			() => {
				var go = Obj("RandomWave");
				var w = go.AddComponent<WaveRandom>();
				w.enemyPrefab = Prefab(Enemy("RandomEnemy", Colour.Center, s, false, false));
				// Each of the eight entries is 2 + level / 2 (integer division) plus 1 on odd
				// entries. At level 3 this gives 3, 4, 3, 4 and so on; at level 0 it gives 2, 3,
				// 2, 3.
				w.rows = Enumerable.Range(0, 8).Select(i => 2 + level / 2 + i % 2).ToArray();
				return Prefab(go);
			},
			() => Wave("VerticalWave", Column(level, Colour.Red, false), null, null, null, Column(level, Colour.Green, true), null, null, null),
			() => {
				var box = Obj("BoxGroup");
				var b = box.AddComponent<BoxEnemyWaveInit>();
				b.prefab = Prefab(Enemy("BoxEnemy", Colour.Center, s, false, true));
				b.row = 3;
				// Columns grow every two levels: level 0 gives 2, level 4 gives 4.
				b.col = 2 + level / 2;
				b.verticalDensity = 1.3f;
				b.verticalOffset = Row(0);
				b.horizonalDensity = 1.5f;
				// The box group is set up here and not through Group, so it gets its own 20-second
				// life.
				box.AddComponent<EnemyGroupScript>().DestroyTime = 20;
				Prefab(box);
				// The two loop enemies start at rows 3 and 5, the second one 1 second later.
				var loops = Group("LoopGroup", 20, new[] { Loop(s, Colour.Red, false), Loop(s, Colour.Green, true) }, At(-12f, Row(3)), At(-12f, Row(5), 1f));
				return Wave("BoxWave", box, null, loops, null, box, null, loops, null);
			},
			() => {
				var line = Enemy("LineEnemy", Colour.Center, 0f, false, true);
				line.AddComponent<RandomLineBehaviour>().percentsPerSecond = 0.12f;
				Prefab(line);
				// The same LineEnemy prefab is used three times, all at (-12, 0).
				var lines = Group("LineGroup", 10, new[] { line, line, line }, At(-12f, 0f), At(-12f, 0f), At(-12f, 0f));
				// The emitter walks the default path at the level speed. The SubEnemy it spawns
				// has speed 0, so it gets no path.
				var sub = Enemy("SubEmitter", Colour.Red, s, false, true);
				var emit = sub.AddComponent<SubEnemyEmit>();
				emit.subEnemyPrefab = Prefab(Enemy("SubEnemy", Colour.Red, 0f, false, true));
				emit.delay = 1f;
				emit.duration = 2f;
				var subs = Group("SubGroup", 15, new[] { Prefab(sub) }, At(-12f, Row(6)));
				return Wave("LineWave", lines, subs, null, null, lines, subs, null, null);
			},
			() => {
				var laser = Enemy("LaserEnemy", Colour.Red, s, false, true);
				var shoot = laser.AddComponent<ShotLaserByTimeSpan>();
				shoot.delay = 1f;
				shoot.duration = 1.5f;
				// The laser beam is a child of the enemy at its origin, so Prefab on the next line
				// takes it out of the scene with the enemy.
				Obj("EnemyLaser", 0f, 0f, laser.transform).AddComponent<WSP_LaserBeamWS>();
				var lasers = Group("LaserGroup", 15, new[] { Prefab(laser) }, At(-12f, Row(0)));
				return Wave("LaserWave", lasers, null, null, null, lasers, null, null, null);
			},
			() => {
				var stream = Obj("WaveScriptGroup", -12f, Row(0));
				// The stream enemy has a fixed speed of 0.05 that does not scale with level, and
				// its path runs 60 units to the right.
				stream.AddComponent<WaveScript>().enemy = Prefab(Enemy("StreamEnemy", Colour.Center, 0.05f, false, true, At(0f, 0f), At(60f, 0f)));
				stream.AddComponent<EnemyGroupScript>().DestroyTime = 24;
				// The walls fill slots 0 and 4 and the stream fills slot 2; the other slots are
				// pauses.
				return Wave("WallWave", Wall(false), null, Prefab(stream), null, Wall(true), null, null, null);
			},
		};
		// Take runs before Select, so only the used kinds are built: level 0 builds SimpleWave and
		// RandomWave, and level 5 builds all seven kinds.
		return kinds.Take(level + 2).Select(k => k()).ToArray();
	}

	static GameObject Column(int level, Colour colour, bool reverse)
	{
		var go = Obj(reverse ? "ColumnFromRight" : "Column");
		var v = go.AddComponent<VerticalLayout>();
		// Column enemies move at a fixed 0.1, whatever the level.
		v.enemyPrefab = Prefab(Enemy("ColumnEnemy", colour, 0.1f, false, false));
		v.rowSize = 8;
		// Levels 0 to 2 give one column and levels 3 to 5 give two.
		v.column = 1 + level / 3;
		v.maxCrackSize = 3;
		v.minCrackSize = 2;
		v.verticalDens = 1.3f;
		v.underPosition = Row(0);
		v.reverse = reverse;
		go.AddComponent<EnemyGroupScript>().DestroyTime = 20;
		return Prefab(go);
	}

	// Runs its loop section (points 1 to 3) once more before leaving.
	static GameObject Loop(float speed, Colour colour, bool reverse)
	{
		// The enemy runs at half the speed it is given. Points 1 to 3 are (10, 2), (14, 0) and
		// (10, -2), the loop around x = 14.
		var e = Enemy(reverse ? "LoopEnemyReversed" : "LoopEnemy", colour, speed * 0.5f, reverse, false, At(0f, 0f), At(10f, 2f), At(14f, 0f), At(10f, -2f), At(24f, 0f));
		var move = e.GetComponent<PathMoveBehaviour>();
		move.loopStartIndex = 1;
		move.loopEndIndex = 3;
		move.loopNum = 1;
		return Prefab(e);
	}

	// A wall with a gap that slides in, creeps and leaves.
	static GameObject Wall(bool reverse)
	{
		var go = Obj(reverse ? "SilentWallReversed" : "SilentWall", -12f, 0f);
		go.AddComponent<SilentWall>().reverse = reverse;
		var brick = Prefab(Enemy("WallEnemy", Colour.Center, 0f, false, false));
		// Rows 3 and 4 are left out, and that is the gap in the wall.
		var rows = new[] { 0, 1, 2, 5, 6, 7 };
		var init = go.AddComponent<SimpleWaveInit>();
		init.prefabs = rows.Select(r => brick).ToArray();
		init.startPos = rows.Select(r => At(-12f, Row(r))).ToArray();
		go.AddComponent<EnemyGroupScript>().DestroyTime = 14;
		return Prefab(go);
	}

	// All-kill: the first wave sends exactly the level's goal (36 at the score-attack level), in
	// groups of up to six at the cells' heights; none is removed on the right.
	static GameObject AllKillWave(int level)
	{
		// Below the score-attack level, the count comes from the game's goal for the level; at
		// that level or above, it is 36.
		int n = level < LevelSelector.SCORE_ATTACK_LEVEL ? GameManager.getGoalNum(LevelSelector.GameMode.AllKill, level) : 36;
		float s = Speed(level);
		var kinds = new[] { Prefab(Enemy("CenterEnemy", Colour.Center, s, false, false)), Prefab(Enemy("RedEnemy", Colour.Red, s, false, false)), Prefab(Enemy("GreenEnemy", Colour.Green, s, true, false)) };
		// There are eight slots, as a wave has; slots that are not filled stay null and act as
		// pauses.
		var groups = new GameObject[8];
		// Groups hold six enemies each, and the last holds the rest: for n = 14 this gives groups
		// of 6, 6 and 2 in slots 0 to 2.
		for (int g = 0; g * 6 < n; g++)
		{
			var k = Enumerable.Range(0, Math.Min(6, n - g * 6));
			// Enemy i takes the kind i % 3 (centre, red, green), starts at Row(i) and waits 0.7 ×
			// i seconds; for example, i = 5 is a green enemy at height 6.4 that starts after 3.5
			// seconds. A life of 0 gives these groups no timed removal.
			groups[g] = Group("AllKillGroup", 0, k.Select(i => kinds[i % 3]).ToArray(), k.Select(i => At(-12f, Row(i), i * 0.7f)).ToArray());
		}
		return Wave("AllKillWave", groups);
	}

	// Red enemies from the left, then green from the right, then centre ones, then many.
	static GameObject TutorialEmitter()
	{
		Func<string, Colour, bool, int, float, GameObject> group = (name, colour, reverse, count, speed) =>
		{
			// The enemy's name comes from its colour, such as "RedEnemy". Only enemies that do not
			// run reversed are removed on the right.
			var e = Prefab(Enemy(colour + "Enemy", colour, speed, reverse, !reverse));
			// Enemy i starts at Row(i), i seconds after the group begins.
			return Group(name, 15, Enumerable.Repeat(e, count).ToArray(), Enumerable.Range(0, count).Select(i => At(-12f, Row(i), i)).ToArray());
		};
		var red = group("TutorialRed", Colour.Red, false, 2, 0.1f);
		var green = group("TutorialGreen", Colour.Green, true, 2, 0.1f);
		var centre = group("TutorialCenter", Colour.Center, false, 2, 0.1f);
		var many = group("TutorialMany", Colour.Center, false, 4, 0.15f);
		// The first wave gives three red groups, four green groups and one centre group; the
		// second gives three centre groups and then five groups of four faster enemies.
		return Emitter("enemyForTutorial", Wave("TutorialWave", red, red, red, green, green, green, green, centre),
			Wave("TutorialWave2", centre, centre, centre, many, many, many, many, many));
	}
}
