/*
 * Gives wave objects one shared call, EmitGroup, which spawns the next group each time it is
 * called. WaveRandom stacks a column of enemies at a random height. The size of each column is
 * read in turn from rows. WaveBehaviour instead instantiates prepared group prefabs in array
 * order. Both keep a counter that advances on every call.
 */
using UnityEngine;

public abstract class WaveBehabiourBase : MonoBehaviour {
    // Use this for initialization
    void Start () 
    {
	}

    // Update is called once per frame
    void Update () {
	}
    public abstract void EmitGroup();
}

public class WaveRandom : WaveBehabiourBase {
    public GameObject enemyPrefab;
    
    public float underPosition = -0.09f;
    public float verticalDens = 1.14f;
    public float horizonalDens = 0.2f;
    public float horizonalOffset = 1.2f;
    public bool reverse = false;
    public int[] rows;
    private int emitCount;
    // Use this for initialization
    void Start () 
    {
	}

    // Update is called once per frame
    void Update () {
	}
    public override void EmitGroup()
    {
        // Each call uses the next rows entry, so the array must hold one entry per emit.
        int row = rows[emitCount];
        // Moves the stack up by whole slots so it stays within about nine slots, e.g. a row of 3
        // gets 0 to 5 slots.
        float verticalOffset = verticalDens * (int)(Random.value*(9-row));
        for(int i = 0; i < row;i++)
        {
            Vector3 pos = new Vector3(-12,verticalDens * i +verticalOffset + underPosition,0);
            GameObject eneP = Instantiate (enemyPrefab, pos, Quaternion.identity) as GameObject;
            
            PathMoveBehaviour comp = eneP.GetComponentInParent<PathMoveBehaviour>();
            if(comp)
            {
                // Every second emit runs the opposite way, and reverse turns all of them around.
                comp.reverse = emitCount % 2 == 1 || reverse;
            }
        }
        
        emitCount++;
    }
}

public class WaveBehaviour : WaveBehabiourBase {
    public GameObject[] enemyGroups;
    [SerializeField]
    int enemyGroupIndex =0;

	// Use this for initialization
	void Start () {
    }
    
    // Update is called once per frame
    void Update () {
	}
    public override void EmitGroup()
    {
        // An empty slot spawns nothing, but the index still advances past it.
        if(enemyGroups[enemyGroupIndex])
        {
            Instantiate(enemyGroups[enemyGroupIndex]);    
        }
        
        enemyGroupIndex++;
    }
}
