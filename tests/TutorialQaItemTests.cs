/*
 * Covers the tutorial flow, the QA screen's tracker calls, and the laser burst with its item
 * recharge, all through Play's command log. The tutorial test checks that its messages appear in
 * order by cutting the log at each match. The laser test reads the player's private hp to see the
 * burst's immunity, and the gauge fill to see each item's share of a recharge.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class TutorialQaItemTests
{
	[Theory]
	[InlineData("en_US.UTF-8", "Tap right side of the screen to jump.", "Tap left side of the screen to shoot.", "Enemies are coming. Shoot and defeat.", "Next, enemies are coming from right.", "Yellow crests become shockwave", "It's better to dodge", "Tap \"back\" to end.")]
	[InlineData("ja_JP.UTF-8", "画面右半分をタップでジャンプ", "画面左半分をタップでショット", "敵がやってきました。", "今度は右からやってきました。", "黄色い紋章は衝撃波", "回避に集中した方が得策です", "左上の\"back\"で戻って下さい")]
	public void TheTutorialTeachesStepByStepAndGoesBack(string lang, string jump, string push, string enemies, string green, string centre, string dodge, string end)
	{
		Play.Start(lang: lang);
		Assert.Contains("label TutorialLabel: " + jump, Play.Do("click TutorialButton", "wait 1.5", "look"));
		// The tutorial player starts with 101 hp.
		Assert.Equal(101f, Play.Hp(GameState.instance.player.GetComponent<PlayerScript>()));
		var shown = Play.Do("look");
		Assert.DoesNotContain("label TimeLabel", shown);
		Assert.DoesNotContain("label SubTimeLabel", shown);
		// The level label is present but empty during the tutorial.
		Assert.Contains("label LevelLabel: \n", shown);
		// Five taps on the right side, each a jump, move the tutorial on to the shooting step.
		// Three taps on the left side then bring the enemies in.
		Assert.Contains("label TutorialLabel: " + push, Play.Do(Play.Repeat(5, "tap right", "wait 0.6").Concat(new[] { "wait 1.5", "look" }).ToArray()));
		Assert.Contains("label TutorialLabel: " + enemies, Play.Do(Play.Repeat(3, "tap left", "wait 0.8").Concat(new[] { "look" }).ToArray()));
		// Twenty rounds of a 2-second wait and a look cover forty seconds. Each expected step must
		// appear after the previous one, because the log is cut at each match.
		var later = Play.Do(Play.Repeat(20, "wait 2", "look"));
		foreach (var step in new[] { "enemy RedEnemy(Clone) Red (-", green, "enemy GreenEnemy(Clone) Green (1", centre, "enemy CenterEnemy(Clone) Center (-", dodge, end })
		{
			Assert.Contains(step, later);
			later = later.Substring(later.IndexOf(step));
		}
		Play.Do("click BackButton");
		Assert.Equal("TitleScene", Application.loadedLevelName);
		Assert.Null(TutorialLabel.instance);
	}

	[Fact]
	public void TheQaScreenCallsTheTracker()
	{
		Play.Start("QAScene");
		var page = Play.Do("look");
		// The page shows editable fields with defaults, a gender grid with Male selected, and the
		// event buttons in order.
		Assert.Contains("button ShowInterstitial\nfield 0: def\nbutton SetUserId\nfield 1: 1988\nfield 2: 08\nfield 3: 08\ngrid Unknown [Male] Female NotApplicable\nbutton SetUserProfile\n"
			+ "button LogEvent p0\nbutton LogEvent p1\nbutton LLogEvent p2\nbutton LogEvent p3\nfield 4: \n", page);
		Assert.Equal("[tracker] SetUserId user42\n", Play.Do("type 0 user42", "click SetUserId"));
		// Choosing Female, then sending the profile, logs the date fields and the chosen gender.
		Assert.Equal("[tracker] SetUserProfile 1988 08 08 Female\n", Play.Do("click Female", "click SetUserProfile"));
		// The p2 button logs an event with two key and value pairs. The p0 button logs one without
		// pairs.
		Assert.Equal("[tracker] LogCustomEvent LogCustomEvent no2 no2=value2 no22=value22\n", Play.Do("click LLogEvent p2"));
		Assert.Equal("[tracker] LogCustomEvent LogCustomEvent no0\n", Play.Do("click LogEvent p0"));
		Assert.Equal("[tracker] ShowInterstitial\n", Play.Do("click ShowInterstitial"));
	}

	[Fact]
	public void TheLaserBurstFiresAllAroundAndItemsRechargeIt()
	{
		Play.Level("Defeat", 5, items: true);
		Assert.Contains("button LaserButton", Play.Do("look"));
		var player = GameState.instance.player.GetComponent<PlayerScript>();
		// While the burst runs, a 1-point hit leaves hp unchanged.
		var burst = Play.Do("wait 6", "click LaserButton", "wait 1");
		var before = Play.Hp(player);
		player.takeDamage(1);
		Assert.Equal(before, Play.Hp(player));
		burst += Play.Do("wait 9");
		// Over the burst's ten seconds, 300 shot sounds are logged, and the button disappears once
		// it has been used.
		Assert.Equal(300, Regex.Matches(burst, @"\[sound\] se_shot").Count);
		Assert.Contains("[sound] se_disenemy", burst);
		Assert.DoesNotContain("button LaserButton", Play.Do("look"));

		var item = UnityEngine.Object.FindObjectOfType<EnemyScript3D>().item;
		// Stopping enemy emission and removing every enemy and item ensures only the items placed
		// below count toward the gauge.
		GameManager.instance.canEmitEnemy = false;
		foreach (var o in Object.FindObjectsOfType(typeof(EnemyScript3D)).Concat(Object.FindObjectsOfType(typeof(ItemScript)))) Object.Destroy(((Component)o).gameObject);
		var gauge = Play.Find<UISprite>("LaserGaugeFg");
		// Each item dropped on the player adds 0.1 to the gauge. Ten items fill it to 1, which
		// brings the button back.
		for (int i = 1; i <= 10; i++)
		{
			Object.Instantiate(item, player.transform.position, Quaternion.identity);
			Play.Do("wait 1.2");
			Assert.Equal(i * 0.1f, gauge.fillAmount, 3);
		}
		Assert.Contains("button LaserButton", Play.Do("look"));
		Assert.Equal(300, Regex.Matches(Play.Do("click LaserButton", "wait 10"), @"\[sound\] se_shot").Count);

		// An item that is not collected drifts right past x 3.8 and fades. It is destroyed before
		// 4.1 seconds have passed.
		var drifting = (GameObject)Object.Instantiate(item, new Vector3(-2f, 5f, 0f), Quaternion.identity);
		Play.Do("wait 3.9");
		Assert.True(drifting.transform.position.x > 3.8f);
		Assert.True(drifting.GetComponent<SpriteRenderer>().color.a < 0.1f);
		Play.Do("wait 0.2");
		Assert.False(drifting);

		var enemy = Play.Group(GameManager.instance.enemyForDefeat[0], 0, 0).GetComponent<SimpleWaveInit>().prefabs[0];
		// Each enemy dies from a single damage point here. The item count after 100 kills is
		// checked against a range, not an exact figure.
		for (int i = 0; i < 100; i++) ((GameObject)Object.Instantiate(enemy, new Vector3(0f, 50f, 0f), Quaternion.identity)).GetComponent<EnemyScript3D>().takeDamage(1);
		Assert.InRange(Object.FindObjectsOfType(typeof(ItemScript)).Length, 4, 20);
	}
}
