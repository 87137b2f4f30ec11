/*
 * Moves the object along a straight line from a random start (x between -20 and -10, y between 0
 * and 10) to x=10 at a random height, destroying it when the fraction reaches 1.
 */
using UnityEngine;

public class RandomLineBehaviour : EnemyBehaviourBase {
	Vector3[] waypointArray;
	public float percentsPerSecond=0.5f;
	public float currentPathPercent;

	void Start () {
		waypointArray = new Vector3[2]{new Vector3(-10+Random.value*-10,Random.value*10,0),new Vector3(10,Random.value*10,0)};
	}
	
	// Update is called once per frame
	void Update () {
		
		currentPathPercent+=percentsPerSecond*Time.deltaTime;
		iTweenExtensions.PutOnPath(gameObject, waypointArray , currentPathPercent);
		if (currentPathPercent >= 1) {
			Destroy (gameObject);
			
		}
	}

}
