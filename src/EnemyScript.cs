/*
 * Enemy that drifts right at 0.5 units per second and is destroyed once its right edge passes x
 * 3.5. Any trigger contact spawns a one-second bubble effect and destroys both objects.
 */
using UnityEngine;

public class EnemyScript : MonoBehaviour {

	public GameObject bubbleEffect;

	private float width;
	private float defaultY;
	// Use this for initialization
	void Start () {
		width = GetComponent<SpriteRenderer>().bounds.size.x;
		defaultY = transform.position.y;
		rigidbody2D.velocity = new Vector2(0.5f,0);
	}
	
	// Update is called once per frame
	void Update () {
		float maxX = 3.5f - (width * 0.5f);

		//x座標が3.5（枠）を超えたときにオブジェクトを破壊
		if(transform.position.x > maxX){
			
			rigidbody2D.velocity = Vector2.zero;
			transform.position = new Vector2(maxX,transform.position.y);
			
			
			Destroy(gameObject);
		}

	}

	void OnTriggerEnter2D(Collider2D c){

		GameObject go = (GameObject)Instantiate(bubbleEffect,transform.position,Quaternion.identity);
		Destroy(go, 1f);

		Destroy (c.gameObject);
		Destroy(gameObject);
	}
}
