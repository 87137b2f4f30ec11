/*
 * Drives one enemy: it spawns its visual model as a child, pins itself at a right-hand border once
 * it reaches it, hurts the player on contact, and loses hp when shots and lasers hit it. When hp
 * reaches zero, takeDamage awards score, may drop an item and calls die, which leaves a short
 * bubble effect. In AllKill mode, an enemy that strays past either side fails the level.
 */
using UnityEngine;

public class EnemyScript3D : EnemyBehaviourBase {

	public GameObject bubbleEffect;
	public GameObject hitEffectSrc;
	public GameObject view;

	private float width;

	public int hp = 1;
	private float defaultY;

	public enum ElementColor{ White, Red, Green, Center};
	public bool reverseView = false;
	public bool autoRemoveInRight = true;

	public GameObject item;
	public ElementColor elementColor;

	// Use this for initialization
	void Start () {
		if (view) {
			GameObject v = (GameObject)Instantiate(view, transform.position, Quaternion.identity);
			v.transform.parent = transform;
			if(reverseView){
				v.transform.Rotate(new Vector3(0,180,0));
			}
		}
		defaultY = transform.position.y;
		width = collider.bounds.size.x;
	}
	
	// Update is called once per frame
	void Update () {
		if (autoRemoveInRight) {
			// The border keeps the enemy's right edge at x 7.5, so a collider 1 wide is held with
			// its centre at x 7.0 and is destroyed 0.3 seconds later.
			float border = 7.5f - 0.5f * width;
			if (transform.position.x > border) {
				rigidbody.velocity = Vector3.zero;
					transform.position = new Vector3(border, transform.position.y, 0);
				Destroy (gameObject, 0.3f);
				}
		}

		if (GameManager.instance.gameMode == LevelSelector.GameMode.AllKill) {
			float posX = transform.position.x;
			if(posX < -12.1f || 12.1f < posX){
				GameState.instance.OnFailure();
			}
		}

	}
	void OnTriggerEnter(Collider c){
		if (c.gameObject.name == "Player" && !GameState.instance.IsGameOver) {
						PlayerScript ps = c.gameObject.GetComponentInParent<PlayerScript> ();
						ps.takeDamage (1);
				}
	}
	void die(){
		//bubbles
		GameObject effec = (GameObject)Instantiate (bubbleEffect, transform.position, Quaternion.identity);
		Destroy (effec, 0.3f);
		Destroy(gameObject);
	}
	
	public void takeDamage(int damage){
		// This guard means hits that arrive after hp is spent, but before the object is gone, do
		// not score a second time.
		if (hp <= 0) {
			return;		
		}
		hp -= damage;

		if (hp <= 0) {
			SEPlayerScript.instance.PlaySE ("disenemy");
			GameState.instance.addScore (5);
			if (GameManager.instance.gameMode != LevelSelector.GameMode.Survive) {
				GameState.instance.addDefeatCount (1);
			}
			if (GameManager.enableItem) {
				if (Random.value <= 0.1f) {
					Instantiate (item, transform.position, Quaternion.identity);
				}
			}
			die ();
		} else {
			GameObject hitEffect = (GameObject)Instantiate(hitEffectSrc, transform.position, Quaternion.identity);
			Destroy(hitEffect ,0.5f);
		}
	}

	void OnLaserToEnemy(float damageRecieved){
		// Casting truncates, so a laser value of 0.9 deals 0 damage and only plays the hit effect.
		takeDamage ((int)damageRecieved);
	}

	void OnDestroy(){
	}
}
