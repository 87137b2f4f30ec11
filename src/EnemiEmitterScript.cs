/*
 * Emits enemies wave by wave. Every eighth EmitEnemyGroup call instantiates the next wave prefab.
 * After the last wave it wraps to the first and increments GameManager's loop count. Each call
 * then asks every WaveBehabiourBase on the current wave to emit a group. CreateEnemyGroup lays out
 * a grid of enemy prefabs at x -12, skipping a band of rows, and staggers each column through its
 * path delay.
 */
using UnityEngine;

public class EnemiEmitterScript : MonoBehaviour {

	private static EnemiEmitterScript _instance;
	
	/**
	 * waveList	: 一定時間で一通り終わるように設計したウェーブたち
	 * 			  エネミーを出現させる役割を持つ
	 * enemyList: ウェーブ上でランダムにエネミーを出すための情報
	 */
	public GameObject[] waveList;
	[SerializeField]
	private int waveIndex = 0;

	public float[] waveLifeTimes;
	public GameObject[] enemyList;
	[SerializeField]private int emitCount=0;

	public GameObject currentWave;
	private int emitPerWave = 8;

    public static EnemiEmitterScript instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<EnemiEmitterScript>();
            }
            return _instance;
        }
    }

	// Use this for initialization
	void Start (){
	}

	void goToResult(){
        GameState.instance.OnGameOver();
	}

	public void EmitEnemyGroup (){
		// Calls 0, 8, 16 and so on start a wave; with three waves, call 24 wraps back to wave 0
		// and bumps the loop count.
		if(emitCount % emitPerWave == 0){
			if(waveIndex >= waveList.Length){
				waveIndex=0;
				GameManager.instance.waveLoopCount ++;
			}
			if(waveIndex < waveList.Length){
				currentWave = (GameObject)Instantiate(waveList[waveIndex],transform.position,Quaternion.identity);
				waveIndex ++;
			}
		}else{
			//次のウェーブに移行するまでカウントするだけ
		}
		
		WaveBehabiourBase[] behaviours = currentWave.GetComponentsInParent<WaveBehabiourBase>();
		
		foreach(WaveBehabiourBase behaviour in behaviours){
			behaviour.EmitGroup();
		}

		emitCount ++;
	}
	
	
	private void CreateEnemyGroup(int row,int col,float horizonalDensity,float verticalDensity ,float verticalOffset,float holeBottom,float holeTop,bool isRight){
		for(int j=0;j<col;j++){
			// Column j starts j times horizonalDensity later, e.g. density 0.5 gives delays 0,
			// 0.5, 1.
			float delay = j*horizonalDensity;
			for(int i=0;i<row;i++){
				// Rows holeBottom to holeTop inclusive stay empty, e.g. 2 and 3 skip rows 2 and 3.
				if(holeBottom <= i && i <= holeTop){
					continue;
				}
				Vector3 newPosition = new Vector3(-12,i*verticalDensity + verticalOffset,0);
				GameObject enemy = (GameObject)Instantiate(enemyList[0],newPosition,Quaternion.identity);
				
				enemy.transform.parent = transform;
				
				
				PathMoveBehaviour b = enemy.GetComponentInParent<PathMoveBehaviour>();
				if(b){
					b.delay = delay;
					b.reverse = isRight;
				}
				
			}
		}
	}
	void Update () {
	}
}
