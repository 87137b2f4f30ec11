/*
 * Spawns 80 enemies under this object: 8 columns 5 units apart going left, and 10 rows 1 unit
 * apart going up.
 */
using UnityEngine;

public class WaveScript : MonoBehaviour
{	
	public GameObject enemy;
	
	void Awake()
	{
		for( var j = 0; j < 8; j++ )
		{
			for( var i = 0; i < 10; i++ )
			{
				var pos = new Vector2( transform.position.x + j * -5f, transform.position.y + i *  1f );
				var o = (GameObject)Instantiate( enemy, pos, Quaternion.identity );
				o.transform.parent = this.transform;
			}
		}
	}

	void Update ()
	{
	}
}
