/*
 * Flies the object along a curve to the point (7, 9.5): Update raises progress each frame, and
 * once progress reaches 1 it calls the player's charge and destroys itself.
 */
using UnityEngine;

public class ItemEffectScript : MonoBehaviour {

    public Transform[] waypointArray;
    public float percentsPerSecond;

    public float currentPathPercent;
    private Vector2 moveStart;
    private Vector2 moveGoal;

    // Use this for initialization
    void Start () {

        // 포물선 운동
        moveStart = new Vector2(transform.position.x, transform.position.y);
        // Stores the offset to (7, 9.5), not the point itself; from (1, 2) it is (6, 7.5), so
        // progress 0.5 gives (4, 3.875) because y scales with progress squared.
        moveGoal = new Vector2(7 - transform.position.x, 9.5f - transform.position.y);
	}

    void onEffectEnd()
    {
        // 다시 공 치기
        GameState.instance.player.GetComponent<PlayerScript>().charge();
        Destroy(gameObject);
    }
	
	// Update is called once per frame
	void Update () {
        currentPathPercent += percentsPerSecond * Time.deltaTime;
        transform.position = new Vector2(moveStart.x + currentPathPercent * moveGoal.x,
            moveStart.y + currentPathPercent * currentPathPercent * moveGoal.y);

        if (currentPathPercent >= 1.0f)
        {
            onEffectEnd();
        }
	}
}
