/*
 * Moves an enemy along its waypoints by adding percentsPerSecond × deltaTime to a 0–1 path
 * fraction each frame and placing it on the iTween curve. Start builds the final waypoint list
 * first, and may hide the object for delay seconds. Reaching fraction 1 fails the game in AllKill
 * mode and destroys the enemy, and OnDestroy then removes the waypoint objects too.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathMoveBehaviour : EnemyBehaviourBase {
	public Transform[] waypointArray;
	public float percentsPerSecond=0.5f;
	public float currentPathPercent;

	public float delay;
	public int loopStartIndex;
	public int loopEndIndex;
	public int loopNum;
	public bool reverse;
	public bool reverseView;



	// Use this for initialization
	void Start () {
		List<Transform> newWayPointList = new List<Transform> ();

		for (int i=0; i < waypointArray.Length; i++) {
			Transform tr = waypointArray [i];

			// Re-parenting detaches the waypoints from the enemy's hierarchy so they stay put
			// while it moves.
			tr.parent = transform.root.parent;
			newWayPointList.Add (tr);

			// The loop range is appended loopNum extra times after loopEndIndex, e.g. waypoints
			// 0–4 with loop 1–2 and loopNum 2 give 0,1,2,1,2,1,2,3,4.
			if (i == loopEndIndex) {
				for (int k=0; k < loopNum; k++) {
					for (int j=loopStartIndex; j <= loopEndIndex; j++) {
						newWayPointList.Add (waypointArray [j]);		
					}
				}
			}

		}
		if (reverse) {
			newWayPointList.Reverse ();
			gameObject.transform.Rotate (new Vector3 (0f, 180f, 0f));
		}

		if (reverseView) {
			// Together with the flip for reverse, setting both flags cancels out to no rotation.
			gameObject.transform.Rotate (new Vector3 (0f, 180f, 0f));	
		}

		waypointArray = newWayPointList.ToArray ();



		if (delay > 0) {
			gameObject.SetActive (false);
			Invoke ("OnDelayEnd", delay);
		}

	}

	void OnDelayEnd () {
		gameObject.SetActive (true);
	}

	// Update is called once per frame
	void Update () {
		
		currentPathPercent+=percentsPerSecond*Time.deltaTime;
		iTweenExtensions.PutOnPath(gameObject, waypointArray , currentPathPercent);
		if (currentPathPercent >= 1) {
			if (GameManager.instance.gameMode == LevelSelector.GameMode.AllKill) {
				GameState.instance.OnFailure ();	
			}
			Destroy (gameObject);

		}
	}

 	void OnDestroy () {
		foreach (Transform tr in waypointArray) {
			if (tr != null) {
				Destroy (tr.gameObject);
			}
		}
	}

	void OnDrawGizmos (){
		iTween.DrawPath (waypointArray);
	}

}
