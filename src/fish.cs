using UnityEngine;

/// <summary>
/// Has no logic; attaching it only adds this component type to the object.
/// </summary>
public class fish : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}

}
