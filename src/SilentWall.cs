/*
 * Slides a wall in, drifts it slowly, then pulls it back out, using three iTween moves queued by
 * their delays. When reverse is set, the wall is shifted to the far side and every move is
 * mirrored.
 */
using UnityEngine;

public class SilentWall : MonoBehaviour {
public bool reverse = false;
    // Use this for initialization
    void Start () {
		if(reverse)
		{
			// Shifts x by 24, so a wall at -12 starts at 12.
			transform.position = new Vector3(12+(transform.position.x+12),transform.position.y,0);
			iTween.MoveBy(this.gameObject,iTween.Hash("x",-6f,"time",0.5f));
			// Starts as the 0.5 s entry ends and runs 12 s; the exit move then begins at 12.5 s.
			iTween.MoveBy(this.gameObject,iTween.Hash("x",-7f,"time",12f,"delay",0.5f,"easetype",iTween.EaseType.linear));
			iTween.MoveBy(this.gameObject,iTween.Hash("x",15f,"time",0.5f,"delay",12.5f,"easetype",iTween.EaseType.linear));
		}
		else
		{
			iTween.MoveBy(this.gameObject,iTween.Hash("x",6f,"time",0.5f));
			iTween.MoveBy(this.gameObject,iTween.Hash("x",7f,"time",12f,"delay",0.5f,"easetype",iTween.EaseType.linear));
			iTween.MoveBy(this.gameObject,iTween.Hash("x",-15f,"time",0.5f,"delay",12.5f,"easetype",iTween.EaseType.linear));
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

}
