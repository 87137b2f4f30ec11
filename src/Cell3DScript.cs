/*
 * Keeps each cell from going left of x = 3.5 and launches pushed cells leftwards. A push also
 * launches every other "Cell"-tagged object within 1.1 units of height. Each launched cell is
 * destroyed 0.3 seconds later. The pushed flag keeps a cell from being launched twice.
 */
using UnityEngine;

public class Cell3DScript : MonoBehaviour {
    public bool pushed = false;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Each frame, a cell left of x = 3.5 is stopped and put back on that line, with z reset to
		// 0.
		if(this.transform.position.x < 3.5f){
			this.rigidbody.velocity = Vector3.zero;
			this.transform.position = new Vector3(3.5f,this.transform.position.y,0);
		}
	}
	public void onPushed(){
        if(pushed){return;}
        goLeft();
        GameObject[] cells = GameObject.FindGameObjectsWithTag("Cell");
      
        foreach (GameObject g in cells) {
            
            if(g == this.gameObject) continue;
            float dis = Mathf.Abs(g.transform.position.y - this.transform.position.y);
            float distanceDef = 1.1f;
            // A neighbour 1.0 above counts, and one 1.2 above does not.
            if(dis < distanceDef)
            {
                Cell3DScript comp = g.GetComponentInParent<Cell3DScript>();
                if(comp.pushed)continue;
                comp.goLeft();
            }
        }
        
	}
	
	public void goLeft(){
	    pushed = true;
		this.rigidbody.useGravity = false;
		this.rigidbody.velocity = Vector3.zero;
		this.rigidbody.AddForce(Vector3.right * -300);
		Destroy (this.gameObject, 0.3f);
        
	}
}
