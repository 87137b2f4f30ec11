/*
 * Spawns colored cells as children of this object, with at most nine alive at once. The Start
 * coroutine loops forever: it waits frame by frame while nine children exist, emits one cell if
 * canEmit is set, then pauses 0.2 seconds. EmitCell maps a value in thirds to red, green or
 * center, using a random value or a fixed one during tutorial steps. It then tags a new cell with
 * that color and parents the matching animation block under it.
 */
using UnityEngine;
using System.Collections;

public class CellEmitterScript : MonoBehaviour {
    private static CellEmitterScript _instance;

    public GameObject[] cellObjList;
    public Sprite[] cellSprites;
    public GameObject[] animationBlocks;
    
    /// <summary>
    /// Looked up with FindObjectOfType on first access and cached after that.
    /// </summary>
    public static CellEmitterScript instance{
        get{
            if(_instance == null){
                _instance = GameObject.FindObjectOfType<CellEmitterScript>();
            }
            return _instance;
        }
    }

	IEnumerator Start () {
		while(true){
			while(transform.childCount >= 9){
				yield return new WaitForEndOfFrame();
			}

			if(canEmit){
				EmitCell();
			}

			yield return new WaitForSeconds(0.2f);
        }
	}

	public bool canEmit = true;
	public void EmitCell(){
        if (transform.childCount >= 9) return;
        
		float x = Random.value;

		if (GameManager.instance.isTutorial) {
			if (TutorialLabel.instance.step <= 5){
				x = 0;
			} else if (TutorialLabel.instance.step <= 6){
				x = 0.5f;
			} else if (TutorialLabel.instance.step <= 7){
				x = 1f;
			}
		}

        EnemyScript3D.ElementColor color;
        int colorIndex;

		GameObject cell;

		if (x < 0.333f) {
			color = EnemyScript3D.ElementColor.Red;
			colorIndex = 0;

		} else if (x < 0.666f) {
			color = EnemyScript3D.ElementColor.Green;
			colorIndex = 1;

		} else {
			color = EnemyScript3D.ElementColor.Center;
			colorIndex = 2;

		}

        cell = (GameObject)Instantiate(cellObjList[0], this.transform.position, Quaternion.identity);
		cell.transform.parent = transform;
		cell.GetComponent<CellScript>().color = color;

		// colorIndex picks the animation block, so animationBlocks needs entries for indices 0 to
		// 2 in red, green, center order.
		GameObject ani = (GameObject)Instantiate(animationBlocks[colorIndex], this.transform.position, Quaternion.identity);
		ani.transform.parent = cell.transform;
        
	}

	// Update is called once per frame
	void Update () {

	}
}
