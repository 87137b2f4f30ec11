/*
 * Slides the object linearly over 4 seconds to x = -4 or 4, on the side opposite its start, and
 * fades it as it goes. It destroys itself after 4 seconds, or earlier when an object named Player
 * touches it, which calls the player's onGetItem.
 */
using UnityEngine;

public class ItemScript : MonoBehaviour {

    // Use this for initialization
    void Start () {
        float posX;
        // An x of exactly 0 counts as the left side, so the object heads to 4.
        if (transform.position.x > 0)
            posX = -4.0f;
        else
            posX = 4.0f;
        float time = 4.0f;

        iTween.MoveTo(gameObject, iTween.Hash("x", posX, "time", time,
            "easetype", iTween.EaseType.linear));
        iTweenExtensions.FadeTo(gameObject, 0, time * 0.1f, time * 0.9f);
        Destroy(gameObject, time);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider c)
    {
        if (c.gameObject.name == "Player")
        {
            GameState.instance.player.GetComponent<PlayerScript>().onGetItem();
            Destroy(gameObject);
        }
    }
}
