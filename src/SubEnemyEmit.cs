/*
 * Spawns subEnemyPrefab as a sibling on the same schedule as the timed laser, first after delay +
 * duration and then after each further duration. Each spawn moves in a straight line for 6 seconds
 * toward where the player stood when it spawned, and is destroyed at the end of those 6 seconds.
 */
using UnityEngine;

public class SubEnemyEmit : EnemyBehaviourBase {

	public float delay = 0f;
	public float duration = 1.0f;
	
	private float passedTime = 0;
	
	public GameObject subEnemyPrefab;
	private float shotCount = 0;

	void Start () {
	}
	void Update () {
		passedTime += Time.deltaTime;
		if (passedTime > delay && passedTime > delay + duration * (shotCount + 1)) {
			GameObject player = GameState.instance.player;
			GameObject obj = (GameObject)Instantiate (subEnemyPrefab, transform.position, Quaternion.identity);
			obj.transform.parent = transform.parent;

			iTween.MoveTo(obj, iTween.Hash("x",player.transform.position.x,"y",player.transform.position.y,"time",6.0f,"easetype",iTween.EaseType.linear));
			
			shotCount++;
			Destroy(obj ,6.0f);
		}
	}
}
