/*
 * Cell that, once pushed, shrinks, fires a shot at the player's x and is destroyed. onPushed marks
 * this cell through goLeft and recursively pushes same-colored, unpushed cells vertically adjacent
 * to it, counting the chain. The root call then averages y over all pushed cells and raises each
 * pushed cell's bulletNum to that count. becomeShot runs after the shrink tween, or earlier if the
 * cell drifts too far. It spawns a shot or shock wave sized by bulletNum. Unpushed cells are held
 * at their spawn x every frame.
 */
using UnityEngine;

public class CellScript : MonoBehaviour {
	public GameObject shotL;
	public GameObject shotR;
	public GameObject shockWave;
	public bool pushed = false;
	public EnemyScript3D.ElementColor color;
	public int bulletNum=0;

	//オリジナルの重力
	private float DefaultGravityScale;
	/// <summary>
	/// Spawn x; unpushed cells snap back to it, and pushed cells fire once they move more than 1.5
	/// from it.
	/// </summary>
	private float defaultX;

	//セル群の中心座標
	private float groupCenterY;
    /// <summary>
    /// Recorded when the cell is pushed; the shot spawns at this y and the player's x.
    /// </summary>
    private float vanishPointY;

	void Start () {
		//マテリアル上の摩擦係数をゼロにする
		collider2D.sharedMaterial.friction = 0.0f;
		collider2D.sharedMaterial.bounciness = 0.0f;

		DefaultGravityScale = rigidbody2D.gravityScale;
		defaultX = transform.position.x;

		if(color == EnemyScript3D.ElementColor.Green){
			gameObject.GetComponentInParent<SpriteRenderer>().transform.position += new Vector3 (1,0,0);
		}
	}

	void Update () {
	
		if (pushed) {
						float minX = defaultX - 1.5f;
						float maxX = defaultX + 1.5f;
						if (transform.position.x < minX || transform.position.x > maxX) {
								rigidbody2D.velocity = Vector2.zero;
            becomeShot();
        }
		}else if(transform.position.x!=defaultX){
			transform.position = new Vector3(defaultX, transform.position.y , 0 );
		}
		
	}



	/**
	 * セルが押し出されてたときにコールされる
	 */

	public int onPushed(bool root=true){
        // Returning 0 keeps an already-pushed cell from being counted twice and stops the
        // recursion from coming back to it.
        if (pushed) return 0;
        goLeft();

        GameObject[] cells = GameObject.FindGameObjectsWithTag("Cell");
		int bn = 0;
        System.Collections.Generic.List<CellScript> pushedCells = new System.Collections.Generic.List<CellScript>();



		foreach(GameObject cell in cells)
        {
        	if(cell == this.gameObject){
            	// The cell itself counts as one bullet.
            	pushedCells.Add(cell.GetComponentInParent<CellScript>());            	
				bn ++;
				continue;
            }
			// Only vertical distance is compared, so any cell whose center is within 1.32 in y
			// counts as a neighbor, whatever its x.
			float d = Mathf.Abs(cell.transform.position.y - this.transform.position.y);
            float cellHeight = 1.32f;

            if (d < cellHeight)
            {
                CellScript ce = cell.GetComponentInParent<CellScript>();
                if (!ce) continue;
                if (ce.pushed)
                {
                    pushedCells.Add(ce);
                }
                else
                {
                    if (this.color != ce.color) continue;
                    // Example: red cells at y 0, 1.3 and 2.6, with the bottom one pushed. The
                    // middle call counts itself and gets 1 from the top, so it returns 2. The
                    // bottom then returns 1 + 2 = 3.
                    bn += ce.onPushed(false);
                    pushedCells.Add(ce);
                }
            }
        }

		// rootの場合集合体の中心座標を取得する
		if(root){
			// Averages every active pushed cell in the scene, including cells still flying from
			// earlier pushes.
			groupCenterY = 0;
			int gc = 0;
			foreach(GameObject cell in cells){
                if (!cell.activeInHierarchy) continue;
                CellScript c = cell.GetComponentInParent<CellScript>();
                if (!c) continue;
                if (c.pushed)
                {
                    groupCenterY += cell.transform.position.y;
					gc++;
				}
			}
			groupCenterY = groupCenterY/gc;

			//全部のセルの集合体の中心座標を更新
			foreach(GameObject cell in cells){
                if (!cell.activeInHierarchy) continue;
                CellScript c = cell.GetComponentInParent<CellScript>();
                if (!c) continue;

                if(c.pushed)
                {
					c.groupCenterY = groupCenterY;
					// bulletNum is only raised, so a cell from an earlier group keeps the larger
					// of its own count and this group's.
					if(c.bulletNum < bn){
						c.bulletNum = bn;
					}
				}
			}

		}

		return bn;
	}

	public void goLeft(){
        if (pushed) return;
		pushed = true;
		collider2D.isTrigger = true;

		rigidbody2D.gravityScale = 0;
		rigidbody2D.velocity = Vector2.zero;

        vanishPointY = transform.position.y;

		float flyTime = 0.173f;
		iTweenExtensions.ScaleTo(gameObject, new Vector3(0.5f,0.5f,0.5f) , flyTime, 0);
		// The delay equals the tween duration, so the shot appears as the shrink finishes.
		Invoke("becomeShot",flyTime);
    }
    public void registerShot()
    {
        GameManager.instance.waitingShots.Add(this);
    }
    public void becomeShot()
    {
        if (color == EnemyScript3D.ElementColor.Center)
        {
            Vector3 pos = new Vector3(GameState.instance.player.transform.position.x, vanishPointY, 0);
            GameObject go = (GameObject)Instantiate(shockWave, pos, transform.rotation);
            go.GetComponentInParent<ShotScript_v2>().setShotColor(color, bulletNum);
        }
        else
        {

            // With n at 1 the loop runs once and waitTime is 0; green cells fire shotR and red
            // cells fire shotL.
            int n = 1;


            for (int i = 0; i < n; i++)
            {
                Vector3 pos = new Vector3(GameState.instance.player.transform.position.x , vanishPointY  , 0);
                GameObject go;
                if (color == EnemyScript3D.ElementColor.Green)
                {
                    go = (GameObject)Instantiate(shotR, pos, transform.rotation);
                }
                else
                {
                    go = (GameObject)Instantiate(shotL, pos, transform.rotation);
                }
                go.GetComponentInParent<ShotScript_v2>().setShotColor(color, bulletNum);
                go.GetComponentInParent<ShotScript_v2>().waitTime = i * 0.1f;
            }
        }
        // Destroy takes effect at the end of the frame, so reparenting first drops the cell from
        // the emitter's child count right away.
        transform.parent = transform.parent.parent;
        bulletNum = 0;
        pushed = false;
        collider2D.isTrigger = false;
        rigidbody2D.gravityScale = DefaultGravityScale;
        rigidbody2D.velocity = Vector2.zero;

        Destroy(gameObject);
	}
}
