/*
 * Fires the beam of the child EnemyLaser over and over: first once passedTime exceeds delay +
 * duration, then after each further duration. With delay 0 and duration 1 it fires at about 1, 2
 * and 3 seconds.
 */
using UnityEngine;

public class ShotLaserByTimeSpan : EnemyBehaviourBase {

	public float delay = 0f;
	public float duration = 1.0f;
	
	private float passedTime = 0;

	private float shotCount = 0;

	private WSP_LaserBeamWS laserScript;

	void Start () {
		GameObject laser = transform.FindChild ("EnemyLaser").gameObject;
		laserScript = laser.GetComponentInParent<WSP_LaserBeamWS> ();
	}

	void Update () {
		passedTime += Time.deltaTime;

		if (passedTime > delay && passedTime > delay + duration * (shotCount + 1)) {
			laserScript.FireLaser();
			shotCount++;
		}
	}
}
