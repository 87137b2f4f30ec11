/*
 * Spawns each prefab under this object at the matching startPos x and y, using that entry's z as
 * its path delay. startPos needs an entry for each prefab.
 */
using UnityEngine;

public class SimpleWaveInit : MonoBehaviour
{
	public GameObject[] prefabs;
	public Vector3[] startPos;
	
	void Awake()
	{
		for( var i = 0; i < prefabs.Length; i++ )
		{
			var o = (GameObject)Instantiate( prefabs[i], new Vector3( startPos[i].x, startPos[i].y, 0f ), Quaternion.identity );
			o.transform.parent = this.transform;
			var bh = o.GetComponentInParent<PathMoveBehaviour>();
			if( bh )
				bh.delay = startPos[i].z;
		}
	}

	void Start ()
	{
	}
	
	void Update ()
	{
	}
}
