using UnityEngine;

/// <summary>
/// Pushed left once on start and removed after 1 s whether or not it hits anything.
/// </summary>
public class ShotScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		rigidbody2D.AddForce(Vector2.right * -1000);
		Destroy(gameObject,1);
	}
	
	// Update is called once per frame
	void Update () {
	}


}
