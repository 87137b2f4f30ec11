/*
 * Shot created by a cell. setShotColor runs right after Instantiate, before Start, which waits
 * waitTime and then calls Initialize. Initialize sets range, trail and scale from level, gives the
 * shot life equal to its level, and applies force along its rotation or by color. Center shots
 * instead spawn a shock wave and vanish after 0.4 seconds. Hits on matching-color or center
 * enemies spend life as damage. Update removes the shot once life is spent or it leaves the range.
 */
using UnityEngine;
using System.Collections;


public class ShotScript_v2 : MonoBehaviour {
    public Sprite[] shotSprites;
    public EnemyScript3D.ElementColor color;
    public int size;
    public float waitTime;
    private bool initialized = false;

    public int level;
    int life;
    public float shotRange;
    public GameObject shockWave;

	IEnumerator Start () {
	    // Stays false during the wait, so trigger hits and the life check in Update are ignored
	    // until Initialize ends.
	    initialized = false;

        if(waitTime > 0)yield return new WaitForSeconds(waitTime);

        Initialize();

	}



    private void Initialize(){
        SEPlayerScript.instance.PlaySE("shot");
        shotRange = 6.0f;
        float trailLifeTime = 1f;
        float trailWidth = 0.1f;

        // Life is the total damage the shot can deal; level comes from the cell count.
        life = level;

        // Levels outside 2 to 9 keep the defaults: range 6, trail width 0.1, trail time 1 second.
        switch(level){
            case 2:
            trailWidth = 0.2f;
            trailLifeTime = 3;
            shotRange = 12.0f;
            break;
            case 3:
            trailWidth = 0.3f;
            trailLifeTime = 4.0f;
            shotRange = 12.0f;
            break;
            case 4:
            trailWidth = 0.4f;
            trailLifeTime = 5.0f;
            shotRange = 12.0f;
            break;
            case 5:
            trailWidth = 0.5f;
            trailLifeTime = 7.0f;
            shotRange = 12.0f;
            break;
            case 6:
            trailWidth = 0.6f;
            trailLifeTime = 8.0f;
            shotRange = 12.0f;
            break;
            case 7:
            trailWidth = 0.2f;
            trailLifeTime = 9.0f;
            shotRange = 12.0f;
            break;
            case 8:
            trailWidth = 0.2f;
            trailLifeTime = 10.0f;
            shotRange = 12.0f;
            break;
            case 9:
            trailWidth = 0.7f;
            trailLifeTime = 12.0f;
            shotRange = 12.0f;
            break;
        }

        TrailRenderer[] trails = GetComponentsInChildren<TrailRenderer>();
        foreach(TrailRenderer tr in trails)
        {
            tr.startWidth = trailWidth;
            tr.endWidth = trailWidth;
            tr.time = trailLifeTime;
        }


        if(color == EnemyScript3D.ElementColor.Red){
            // Scale grows 0.2 per size, so size 3 gives 1.6.
            float scale = 1f+(size*0.2f);
            gameObject.transform.localScale = new Vector3(scale,scale,scale);
        }else
        if(color == EnemyScript3D.ElementColor.Green){
            float scale = 1f+(size*0.2f);
            gameObject.transform.localScale = new Vector3(scale,scale,scale);
        }else
        if(color == EnemyScript3D.ElementColor.Center){
            // Center shots get a life the hit logic never uses up and are removed by the timed
            // Destroy calls instead.
            life = 9999;
            GameObject g = (GameObject)Instantiate(shockWave,transform.position,Quaternion.identity);
            // Size 3 gives 1 + 2 * 0.5 = 2 for both the shot and its shock wave.
            float scale = 1f+((size-1)*0.5f);
            gameObject.transform.localScale = new Vector3(scale,scale,scale);
            g.transform.localScale = new Vector3(scale,scale,scale);
            Destroy(gameObject,0.4f);
            Destroy(g,0.5f);
        }else{
            throw new System.Exception("unknown color");
        }


        // A nonzero z rotation overrides the color rule: force goes along that angle and the shot
        // expires after 3 seconds.
        float angle = transform.rotation.eulerAngles.z;
        if(angle != 0){
            rigidbody.AddForce(new Vector3(Mathf.Cos(Mathf.PI/180 * angle),Mathf.Sin(Mathf.PI/180 * angle),0) * 2000);
            Destroy(gameObject,3);
        }else
        if(color == EnemyScript3D.ElementColor.Red){
            rigidbody.AddForce(Vector3.right * -2000);
        }else
        if(color == EnemyScript3D.ElementColor.Green){
            // The 180 degree turn about y flips a green shot to face right.
            transform.Rotate(new Vector3(0,180,0));
            rigidbody.AddForce(Vector3.right * 2000);
        }else
        if(color == EnemyScript3D.ElementColor.Center){
        }else{
            throw new System.Exception("unknown color");
        }

        initialized = true;
    }
    void Update () {
        if(initialized && life <= 0){
            Destroy(gameObject);
        }

        if(transform.position.x < -1 * shotRange){
            Destroy(gameObject);
        }else
        if(transform.position.x > shotRange){
            Destroy(gameObject);
        }
	}

    public void setShotColor(EnemyScript3D.ElementColor c,int s){
        // Clearing velocity here comes before Initialize applies force.
        rigidbody.velocity = Vector3.zero;
        color = c;
        size = s;
        level = s;
    }

    void OnTriggerEnter(Collider c){
        if(!initialized)return;
        if(!c.gameObject.CompareTag("Enemy"))return;

        GameObject o = c.gameObject;
        // Enemies beyond 12.5 in x on either side are ignored.
        if(o.transform.position.x <= -12.5f)return;
        if(o.transform.position.x >= 12.5f)return;
            
        EnemyScript3D e = o.GetComponentInParent<EnemyScript3D>();
        if(e.elementColor == color || e.elementColor == EnemyScript3D.ElementColor.Center){
            // Damage is the smaller of enemy hp and remaining life, at least 1: hp 2 against life
            // 3 deals 2 and leaves life 1.
            int d = (e.hp>life) ? life : e.hp;
            if(d <= 0)d = 1;
            e.takeDamage(d);
            life -= d;
        }
    }
}
