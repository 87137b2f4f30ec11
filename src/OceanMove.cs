using UnityEngine;

public class OceanMove : MonoBehaviour {

	// Use this for initialization
	void Start () {

		GameObject obj = GameObject.Find ("Ocean1");
		obj = GameObject.Find ("Ocean2");
		obj = GameObject.Find ("Ocean3");
		obj.FadeTo (0f, 1.0f, 2.0f);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
