/*
 * Builds one enemy group at start: a grid of enemy prefabs, parented to this object, with a band
 * of rows left empty as a gap. Each enemy with a PathMoveBehaviour gets a start delay for its
 * column and a random speed. That speed rises with the GameManager wave loop count. It also gets
 * the travel direction.
 */
using UnityEngine;

public class VerticalLayout : MonoBehaviour {

	public int maxCrackSize = 5; // 亀裂最大
	public int minCrackSize = 0; // 亀裂最小
	public float minSpeed = 0.5f;
	public float maxSpeed = 1.0f;
	public int crackBottom = -1;	
	public int column = 1;
	public bool reverse = false;
    public GameObject enemyPrefab;

	public float verticalDens = 0.85f;
	public float horizonalDens = 0.2f;
    
    public float underPosition = 0;
    public float speedNoiseRate = 0;
    public float horizonalOffset = 1.2f;

    public int rowSize = 13;
	// Use this for initialization
	void Start () {
		// -1 means a random gap size and place; any other value fixes the gap's lowest row and
		// gives it maxCrackSize rows.
		int crackSize = maxCrackSize;
		if(crackBottom == -1){
			// With min 0 and max 5, this usually gives a gap of 0 to 4 rows.
			crackSize = (int)(Random.value * (maxCrackSize - minCrackSize)) + minCrackSize;
			// Keeps the gap off row 0, e.g. rowSize 13 and gap 3 give a bottom of 1 to 9.
			crackBottom = (int)(Random.value * (rowSize - 2 - crackSize)) + 1;
		}
		int crackTop = crackBottom + crackSize;
		CreateEnemyGroup(rowSize,column, horizonalDens,verticalDens,0,crackBottom,crackTop,reverse);
    }
    
    // Update is called once per frame
    void Update () {
	}
	
	void CreateEnemyGroup(int row,int col,float horizonalDensity,float verticalDensity,float verticalOffset,float holeBottom,float holeTop,bool isRight){
        for(int co = 0; co < col; co++)
        {
            // Later columns start later, e.g. column 2 waits 0.4 s at the default density.
            float offsetTime = co * horizonalDensity;
            for(int r = 0;r < row;r++)
            {
    			// Rows from holeBottom up to, but not including, holeTop are skipped, so a gap of
    			// size 0 leaves the column full.
    			if (holeBottom <= r && r < holeTop) continue;

    			// Each column sits horizonalOffset further left, or further right when isRight is
    			// set.
    			Vector3 pos = new Vector3(-12 - ((isRight)?-horizonalOffset:+horizonalOffset) * co, verticalDensity * r + verticalOffset + underPosition,0);
              	GameObject eneP = Instantiate (enemyPrefab, pos, Quaternion.identity) as GameObject;
    		    eneP.transform.parent = transform;
    		    PathMoveBehaviour comp = eneP.GetComponentInParent<PathMoveBehaviour>();
		        if(comp)
		        {
		            float speed = Random.value * (maxSpeed - minSpeed) + minSpeed;
		            if(GameManager.instance.waveLoopCount > 0)
		            {
		                // Each finished wave loop adds 0.2, e.g. two loops add 0.4.
		                speed += ( 0.2f * GameManager.instance.waveLoopCount);
		            }
		            comp.delay = offsetTime;
    		        // The noise factor lies between 1 - rate and 1 + rate, so a rate of 0 leaves
    		        // the speed unchanged.
    		        comp.percentsPerSecond = 0.18f * speed * (1 + (Random.value * 2 * speedNoiseRate - speedNoiseRate));
    		        comp.reverse = isRight;
		        }
			}
        }
	}
}
