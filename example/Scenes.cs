// The example's scene builders: in code, only the objects that the scripts look up or that carry
// them (art is blank). Engine.LoadScene runs the builder for a name, then Awake on what it made.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// GameMain reads this flag to add the player's laser systems, the laser button and the gauge.
	/// </summary>
	public static bool items;

	/// <summary>
	/// These names are the ones that LoadScene and LoadLevel accept.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene("TitleScene", Title);
		Engine.RegisterScene("Prologue", Prologue);
		Engine.RegisterScene("LevelSelect", LevelSelect);
		Engine.RegisterScene("GameMain", GameMain);
		Engine.RegisterScene("QAScene", () => { Common(); Obj("QAScene").AddComponent<QAScene>(); });
	}

	static GameObject Obj(string name, float x = 0f, float y = 0f, Transform parent = null)
	{
		var go = new GameObject(name);
		// The parent is set before the position, so x and y are offsets from the parent.
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0f);
		return go;
	}

	static GameObject Prefab(GameObject go) { return Engine.MakePrefab(go); }

	static GameObject Label(string name, string text, float x, float y, Transform parent = null)
	{
		var go = Obj(name, x, y, parent);
		go.AddComponent<UILabel>().text = text;
		return go;
	}

	/// <summary>
	/// Clicking sends functionName to target; with no target, UIButtonMessage sends it to its own
	/// object.
	/// </summary>
	static GameObject Button(string name, GameObject target, string functionName, float x, float y, Transform parent = null)
	{
		var go = Obj(name, x, y, parent);
		var b = go.AddComponent<UIButtonMessage>();
		b.target = target;
		b.functionName = functionName;
		return go;
	}

	static AudioSource Audio(GameObject go, AudioClip clip, bool loop = false, bool playOnAwake = false)
	{
		var a = go.AddComponent<AudioSource>();
		a.clip = clip;
		a.loop = loop;
		a.playOnAwake = playOnAwake;
		return a;
	}

	// Objects that every scene holds; returns the main camera.
	static GameObject Common()
	{
		var se = Obj("SEPlayer");
		Audio(se, null);
		for (int i = 0; i < 3; i++) Audio(se, new AudioClip("se_shot", 0.3f));
		for (int i = 0; i < 3; i++) Audio(se, new AudioClip("se_disenemy", 0.5f));
		Audio(se, new AudioClip("bgm_title", 60f), true);
		var player = se.AddComponent<SEPlayerScript>();
		player.result = new AudioClip("result", 2f);
		player.clear = new AudioClip("clear", 2f);
		player.jump = new AudioClip("jump", 0.3f);
		player.button = new AudioClip("button", 0.2f);
		Obj("LevelManager").AddComponent<LevelMangerScript>();
		Obj("UI Root").AddComponent<UIRoot>();
		var camera = Obj("Main Camera");
		// The MainCamera tag is what Camera.main looks for.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		// The camera is returned so that GameMain can put the main music and the GameManager on
		// it.
		return camera;
	}

	static void Background()
	{
		var bg = Obj("Background");
		bg.AddComponent<Renderer>().sharedMaterial = new Material();
		bg.AddComponent<Background>();
	}

	static void Title()
	{
		Common();
		var manager = Obj("TitleManager");
		manager.AddComponent<TitleManager>();
		Button("StartButton", manager, "OnClick", 0f, -1f);
		Button("TutorialButton", manager, "OnTutorial", 0f, -2f);
		Button("PrologueButton", manager, "GoPrologue", 0f, -3f);
		Obj("DistSDK").AddComponent<DistSDK>();
		Background();
	}

	static void Prologue()
	{
		Common();
		// Ocean1 to Ocean3 are stacked at y = -1, -2 and -3.
		for (int i = 1; i <= 3; i++) Obj("Ocean" + i, 0f, -i).AddComponent<SpriteRenderer>();
		Obj("OceanMove").AddComponent<OceanMove>();
		var manager = Obj("TitleManager");
		manager.AddComponent<TitleManager>();
		Button("BackButton", manager, "GoTitle", -5f, 3f);
	}

	static void LevelSelect()
	{
		Common();
		// The level buttons are found as children of this Panel.
		Obj("Panel");
		// The footer starts 1000 below, so it stays off screen, hidden from look and click, until
		// a script moves it in.
		var footer = Obj("Footer", 0f, -1000f);
		footer.AddComponent<TweenAlpha>();
		Label("DescriptionLabel", "", 0f, 1f, footer.transform);
		var selector = Obj("LevelSelector");
		var ls = selector.AddComponent<LevelSelector>();
		ls.buttonCleared = LevelButton("LevelCleared", true);
		ls.buttonUnlocked = LevelButton("LevelOpen", true);
		ls.buttonLocked = LevelButton("LevelLocked", false);
		Button("StartButton", selector, "OnLevelStart", 0f, 0f, footer.transform);
		Button("BackButton", selector, "GoTitle", -5f, 3f);
	}

	static GameObject LevelButton(string name, bool open)
	{
		var go = Obj(name);
		if (open)
		{
			// With no target set, the click calls OnLevelSelect on the button's own object.
			go.AddComponent<UIButtonMessage>().functionName = "OnLevelSelect";
			go.AddComponent<LevelButtonScript>();
			go.AddComponent<TweenAlpha>();
			go.AddComponent<TweenScale>();
		}
		return Prefab(go);
	}

	static void GameMain()
	{
		var camera = Common();
		// Prepare makes the shared effect and item before any shot, cell or enemy is built below.
		Prepare();
		// The main music loops and plays on awake, from the camera.
		Audio(camera, new AudioClip("bgm_main", 64f), true, true);
		var gm = camera.AddComponent<GameManager>();
		gm.fish = Prefab(Obj("fish"));
		gm.tutorial = Prefab(Obj("Tutorial"));
		gm.tutorial.AddComponent<TutorialLabel>();
		// Levels 0 to 5 each get an emitter. Survive and Defeat call Waves separately, so each
		// mode has its own prefabs.
		gm.enemyForSurvive = Enumerable.Range(0, 6).Select(l => Emitter("enemyForSurvive" + l, Waves(l))).ToArray();
		gm.enemyForDefeat = Enumerable.Range(0, 6).Select(l => Emitter("enemyForDefeat" + l, Waves(l))).ToArray();
		gm.enemyForAllKill = Enumerable.Range(0, 6).Select(l => Emitter("enemyForAllKill" + l, AllKillWave(l))).ToArray();
		gm.enemyForTutorial = TutorialEmitter();

		var state = Obj("GameState");
		state.AddComponent<GameState>().resultLabelEffect = effect;
		var selector = Obj("LevelSelector");
		selector.AddComponent<LevelSelector>();
		// The selector is made a prefab for UIHandler and is not left in the scene.
		state.AddComponent<UIHandler>().levelSelectorPrefab = Prefab(selector);

		// At y = -0.1 the player stands level with Row(0).
		var player = Obj("Player", 0f, -0.1f);
		var ps = player.AddComponent<PlayerScript>();
		ps.maxHp = 3;
		ps.shot = Shot("BurstShot", EnemyScript3D.ElementColor.Red, 1);
		ps.itemEffect = Prefab(Obj("ItemEffect"));
		// The component is added after Prefab and still belongs to the prefab, because Prefab
		// returns the same object.
		ps.itemEffect.AddComponent<ItemEffectScript>().percentsPerSecond = 1f;
		player.AddComponent<Rigidbody>().useGravity = false;
		player.AddComponent<Collider>();
		player.AddComponent<Animator>();
		Obj("jellyHeadSprite", 0f, 0.5f, player.transform);
		// The arrow starts at 999, off screen, until a cell position is given to it.
		Obj("arrow", 0f, 999f);

		// Cells drop from y = 12 onto the Floor at x = 2, where a cell's centre comes to rest at
		// Row(0).
		var emitter = Obj("CellEmitter", 2f, 12f).AddComponent<CellEmitterScript>();
		emitter.cellObjList = new[] { Cell() };
		emitter.animationBlocks = new[] { Prefab(Obj("RedBlock")), Prefab(Obj("GreenBlock")), Prefab(Obj("CenterBlock")) };
		// The floor is 2 wide and 1 high, so its top is at -0.75.
		Obj("Floor", 2f, -1.25f).AddComponent<Collider2D>().size = new Vector3(2f, 1f, 1f);

		Obj("Header", 0f, 4.5f).AddComponent<TweenAlpha>();
		Label("DefeatLabel", "", -3f, 4.5f).AddComponent<DefeatLabelScript>();
		Label("TimeLabel", "", 3f, 4.5f).AddComponent<TimeLabelScript>();
		Label("SubTimeLabel", "", 3f, 4f).AddComponent<SubTimeLabelScript>();
		var levelLabel = Label("LevelLabel", "", 0f, 3f);
		levelLabel.AddComponent<TweenAlpha>();
		levelLabel.AddComponent<TweenAlpha>();
		// These effects and the tutorial group start 1000 below, off screen.
		Obj("LevelLabelEffect1", 0f, -1000f).AddComponent<LabelEffect>();
		Obj("LevelLabelEffect2", 0f, -1000f);
		var tutorialGroup = Obj("TutorialLabelGroup", 0f, -1000f);
		tutorialGroup.AddComponent<TweenAlpha>();
		Label("TutorialLabel", "", 0f, 2f, tutorialGroup.transform);

		// The game-over panel waits at y = 1000 and the clear panel at y = 2000, both off screen
		// until scripts move them in.
		var over = Obj("GameOver", 0f, 1000f).transform;
		Label("ResultScoreLabel", "", 0f, 1f, over);
		Label("ResultFailureLabel", "failure", 0f, 2f, over);
		Button("tweet", state, "ShareOnTwitter", -2f, 0f, over);
		Button("line", state, "ShareOnLine", 2f, 0f, over);
		Button("RetryButton", state, "Retry", -2f, -1f, over);
		Button("LevelSelectButton", state, "GoLevelSelect", 0f, -1f, over);
		Button("TitleButton", state, "GoTitle", 2f, -1f, over);
		var clear = Obj("Clear", 0f, 2000f).transform;
		var clearLabel = Label("ClearLabel", "Clear", 0f, 2f, clear);
		clearLabel.AddComponent<TweenAlpha>();
		clearLabel.AddComponent<TweenScale>();
		Button("TwitterButton", state, "ShareOnTwitter", -2f, 0f, clear);
		Button("LineButton", state, "ShareOnLine", 2f, 0f, clear);
		Button("RetryButton", state, "Retry", -2f, -1f, clear);
		Button("LevelSelectButton", state, "GoLevelSelect", 2f, -1f, clear);

		Button("BackButton", state, "GoBack", -5f, 4.5f);
		Button("ImmortalButton", state, "BeImmortal", 5f, 4.5f);
		Background();
		if (!items) return;
		// Both laser systems are children of the player and send OnLaserToEnemy.
		foreach (var name in new[] { "PlayerLaserSystem1", "PlayerLaserSystem2" })
			Obj(name, 0f, 0f, player.transform).AddComponent<WSP_LaserBeamWS>().message = "OnLaserToEnemy";
		Button("LaserButton", player, "OnStartLaser", 5f, -3f);
		Obj("LaserGaugeFg", 5f, -4f).AddComponent<UISprite>();
	}
}
