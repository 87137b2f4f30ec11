/*
 * Spawns a row×col grid of prefabs under this object at x = -12, with rows stacked by
 * verticalDensity. Columns share positions but get path delays of j * horizonalDensity, e.g. 0, 3,
 * 6.
 */
using UnityEngine;

public class BoxEnemyWaveInit : MonoBehaviour
{
	public GameObject prefab;

	public int row;
	public int col;
	public float verticalOffset;
	
	public float verticalDensity = 1.2f;
	public float horizonalDensity = 3f;

	void Awake()
	{
		for( var j = 0; j < col; j++ )
		{
			var delay = j * horizonalDensity;
			for( var i = 0; i < row; i++ )
			{
				var pos = new Vector3( -12f, verticalDensity * i + verticalOffset, 0f );
				var o = (GameObject)Instantiate( prefab, pos, Quaternion.identity );
				o.transform.parent = this.transform;
				var bh = o.GetComponentInParent<PathMoveBehaviour>();
				if( bh )
					bh.delay = delay;
			}
		}
	}

	void Update ()
	{
	}
}
