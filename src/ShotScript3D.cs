/*
 * Waits waitTime in the Start coroutine, then sets up the shot by its color. Red flies left, Green
 * is flipped and flies right, and Center grows in place as a yellow burst. Collisions are ignored
 * until then; after that, a shot damages enemies of its own color or White, and shots other than
 * Center are destroyed when they hit.
 */
using UnityEngine;
using System.Collections;

public class ShotScript3D : MonoBehaviour {

	public Sprite[] shotSprites;
	public EnemyScript3D.ElementColor color;
	public int size;
	public float waitTime;

	private bool initialized;

	// Use this for initialization
	IEnumerator Start () {
		initialized = false;
		yield return new WaitForSeconds(waitTime);
		Initialize ();
	}

	void Initialize () {
		SEPlayerScript.instance.PlaySE ("shot");
		if (color == EnemyScript3D.ElementColor.Red) {
			gameObject.GetComponentInParent<SpriteRenderer> ().sprite = shotSprites [0];
			rigidbody.AddForce (Vector3.right * -2000);
			// Size 2 gives a scale of 1.4.
			float scale = 1f + size * 0.2f;
			transform.localScale = new Vector3(scale, scale, scale);
		} else if (color == EnemyScript3D.ElementColor.Green) {
			gameObject.GetComponentInParent<SpriteRenderer> ().sprite = shotSprites [1];
			transform.Rotate(new Vector3(0,180,0));
			rigidbody.AddForce (Vector3.right * 2000);
			float scale = 1f + size * 0.2f;
			transform.localScale = new Vector3(scale, scale, scale);
		} else if (color == EnemyScript3D.ElementColor.Center) {
			gameObject.GetComponentInParent<SpriteRenderer> ().sprite = shotSprites [2];
			gameObject.GetComponentInParent<SpriteRenderer> ().color = Color.yellow;
			float burstTime = 0.3f;
			// Size 1 grows to 4 and size 3 grows to 6 over 0.3 seconds, and the burst is removed
			// at 0.5 seconds.
			float endScale = 4f + (size - 1) * 1f;
			gameObject.ScaleTo (new Vector3 (endScale, endScale, endScale), burstTime);
			Destroy (gameObject, burstTime + 0.2f);
		} else {
			throw new System.Exception ("unknown color");
		}
		initialized = true;
	}

	// Update is called once per frame
	void Update () {
		if (transform.position.x < -10 || transform.position.x > 10){
			Destroy(gameObject);
		}
	
	}

	/// <summary>
	/// This has to be called before waitTime runs out, because Initialize reads color and size only
	/// at that point.
	/// </summary>
	public void setShotColor(EnemyScript3D.ElementColor c, int s) {
		rigidbody.velocity = Vector3.zero;
		color = c; size = s;
	}

	void OnTriggerEnter(Collider c){
		if (!initialized) {
			return;			
		}
		if( c.gameObject.CompareTag("Enemy")){
			GameObject enemy = c.gameObject;
			// Enemies at x -10.5 or further left are not hit.
			if(enemy.transform.position.x > -10.5f){

				EnemyScript3D es = enemy.GetComponentInParent<EnemyScript3D>();
				if(es.elementColor == color|| es.elementColor == EnemyScript3D.ElementColor.White){
					enemy.GetComponentInParent<EnemyScript3D>().takeDamage(1);
					if(color != EnemyScript3D.ElementColor.Center){
						Destroy(gameObject);
					}
				}
			}
		}
	}
}
