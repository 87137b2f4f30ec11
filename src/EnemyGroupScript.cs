using UnityEngine;

public class EnemyGroupScript : MonoBehaviour {
    public int DestroyTime = 10;
    // Use this for initialization
    void Start () {

        // The group and its child enemies are removed after DestroyTime seconds.
        Destroy(this.gameObject, DestroyTime);
	}
	
	// Update is called once per frame
	void Update () {
        
	}
}
