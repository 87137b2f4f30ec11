/*
 * Controls the player. Each frame it reads touches and keys, picks the first Cell-tagged object
 * within 0.8 vertically as the target, and then either jumps or starts an attack tween that pushes
 * that cell partway through. The state string switches to attack for the tween and goes back to
 * default through the iTween oncomplete callback; only default allows jumping and the falling
 * rules. It also keeps hp with a half-second damage cooldown, the laser charge gauge with its
 * burst of shots, and squashes the jelly head sprite according to how far it moved since the last
 * frame.
 */
using UnityEngine;

public class PlayerScript : MonoBehaviour {

	private CellScript targetCellScript;
	private GameObject arrow;
	public string state = "default";
	private float defaultX;
	public float maxHp;
	public bool active = true;

	[SerializeField]
	private float hp;

	UILabel hpLabel;

	private float laserCharge;
	private UISprite laserGauge;

	float nextAttackable = 0;
	private float nextDamagable = 0;
	
	GameState gameState;
	private GameObject jellyHead;

	float preY;

	private Animator animator;

	GameObject laser1;
	GameObject laser2;
	GameObject laserButton;
	bool burstMode;
	int burstCount;
	public GameObject shot;
	
	public GameObject itemEffect;

	bool showHpLabel = false;

	private float prePosX;
	private float prePosY;

	// Use this for initialization
	void Start () {
		animator = GetComponent<Animator> ();
		arrow = GameObject.Find ("arrow");
		defaultX = transform.position.x;
		if (showHpLabel) {
			hpLabel = GameObject.Find ("HpLabel").GetComponent<UILabel> ();
		}
		gameState = FindObjectOfType (typeof(GameState)) as GameState;
		// This registers the player object so that other scripts can read it from GameState.
		gameState.player = gameObject;
		hp = maxHp;
		updateHpUI ();

		if (GameManager.enableItem) {
			laser1 = GameObject.Find ("PlayerLaserSystem1");
			laser2 = GameObject.Find ("PlayerLaserSystem2");
			laserButton = GameObject.Find ("LaserButton");
			// The laser objects are found before they are deactivated, because GameObject.Find
			// only returns active objects.
			laser1.SetActive (false);
			laser2.SetActive (false);
			laserButton.SetActive (false);
			laserGauge = GameObject.Find("LaserGaugeFg").GetComponentInParent<UISprite>();
			// Charge starts full, so the laser button shows from the start.
			laserCharge = 1.0f;
			updateLaserUIState();
		}
		jellyHead = GameObject.Find ("jellyHeadSprite");
		prePosX = transform.position.x;
	}

	private void updateLaserUIState(){
		laserGauge.fillAmount = laserCharge;
		if (laserCharge >= 1.0f && !laserButton.activeSelf) {
			laserButton.SetActive(true);
		} else if (laserButton.activeSelf) {
			laserButton.SetActive(false);
		}
	}

	public void addHp(int offset){
		hp += offset;
		updateHpUI ();
	}

	void updateHpUI(){
		if (showHpLabel) {
			hpLabel.text = hp.ToString ();
		}
	}


	// Update is called once per frame
	void Update () {
		if (!active) {
			return;		
		}
		if (burstMode) {
			// A burst lasts 600 frames and fires on even counts, 300 shots in all, each angled -45
			// to 45 or 135 to 225 degrees about z.
			if(burstCount >= 600){
				burstMode = false;
			}else{
				if(burstCount %2 == 0){
					int rot = 0;
					if(Random.value < 0.5f){
						rot = (int)(Random.value * 90f) + -45;
					}else{
						rot = (int)(Random.value *90f) + 135;
					}
					Instantiate(shot, this.transform.position, Quaternion.Euler (new Vector3 (0, 0, rot)));
				}
				burstCount++;
			}
		}

		bool touchRight = false;
		bool touchLeft = false;
		bool touchT = false;

		foreach(Touch touch in Input.touches){
			
			if(touch.phase == TouchPhase.Began) {
				// A new touch on the right half counts as a jump and one on the left half as an
				// attack; any held touch softens the fall further down.
				if(touch.position.x > Screen.width * 0.5) {
					touchRight = true;
				}else{
					touchLeft = true;
				}
			}
			if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary) {
				touchT = true;
			}

		}

		GameObject[] allObjects = GameObject.FindGameObjectsWithTag ("Cell");
		CellScript target = null;
		foreach (GameObject obj in allObjects) {
			float distance = Mathf.Abs(obj.transform.position.y - this.transform.position.y);
			float delta = 0.8f;
				if (distance < delta){
				target = obj.GetComponentInParent<CellScript>();	
				break;
			}
		}
		targetCellScript = target;
		if(targetCellScript && !targetCellScript.pushed ){
			arrow.transform.position = new Vector2(targetCellScript.transform.position.x, targetCellScript.transform.position.y);
		}else{
			// With no target, or a target that is already pushed, the arrow is parked far above
			// the view.
			arrow.transform.position = new Vector2(0, 999f);
		}

		if (targetCellScript && Time.time > nextAttackable) {
			bool inputDown = Input.GetKeyDown("z");

			//Jump Down
			if (inputDown || touchLeft) {
				float t1 = 0.1f;
				float t2 = 0.07f;

				preY = transform.position.y;

				float wait = 0f;
				if (targetCellScript.color == EnemyScript3D.ElementColor.Red || targetCellScript.color == EnemyScript3D.ElementColor.Green) {
					wait = 0.08f;
					float rot;
					float x;
					if(targetCellScript.color == EnemyScript3D.ElementColor.Red){
						rot = 270;
						x = +2f;
					}else{
						rot = 90;
						x = -2f;
					}

					iTween.RotateTo(gameObject, iTween.Hash("z",rot,"time",t1,"easetype",iTween.EaseType.linear));
					iTween.MoveTo(gameObject, iTween.Hash("x", defaultX + x,"time", t1, "easetype", iTween.EaseType.easeInOutQuint));
					iTween.MoveTo(gameObject, iTween.Hash("x",defaultX,"time",wait,"delay",t1,"easetype",iTween.EaseType.easeInOutQuint));
					iTween.RotateTo (gameObject, iTween.Hash ("z", 0, "time", t2, "delay", t1+ wait, "easetype", iTween.EaseType.easeInOutQuint));
					iTween.MoveTo(gameObject, iTween.Hash("x",defaultX,"time",t2,"delay",t1+ wait,"oncomplete","OnCompleteAttack"));
				} else {
					t1 = 0.2f;
					t2 = 0.1f;
					iTween.RotateBy (this.gameObject, iTween.Hash ("z", 359, "time", t1 + t2, "easetype", iTween.EaseType.linear));

					float targetX = 0f;
					iTween.MoveTo (gameObject, iTween.Hash ("x", targetX,"y",targetCellScript.transform.position.y, "time", t1));
					iTween.MoveTo (gameObject, iTween.Hash ("x", defaultX,"y",preY, "time", t2, "delay", t1, "oncomplete", "OnCompleteAttack"));
				}
				this.rigidbody.velocity = Vector3.zero;
				state = "attack";

				// Red and Green attacks lock out further attacks for 0.1 + 0.08 + 0.07 + 0.3 =
				// 0.55 seconds, and other attacks for 0.2 + 0.1 + 0.3 = 0.6 seconds.
				nextAttackable = Time.time + t1 + wait + t2 + 0.3f;

				// The push lands 0.08 seconds in for Red or Green and 0.1 seconds in for the
				// others. PushCells reads targetCellScript at that moment, and Update reassigns it
				// every frame.
				Invoke("PushCells", t1+ wait - 0.1f);

				if(GameManager.instance.isTutorial){
					if(TutorialLabel.instance.step == 3 || TutorialLabel.instance.step == 4){
						TutorialLabel.instance.CountUpTrigger();
					}
				}
			}
		}
		if (state == "default") {
			if (Input.GetButtonDown ("Jump") || touchRight) {
				SEPlayerScript.instance.PlaySE("jump");

				this.rigidbody.velocity = Vector3.zero;
				rigidbody.AddForce(Vector3.up * 18f, ForceMode.VelocityChange);

				if(GameManager.instance.isTutorial){
					if(TutorialLabel.instance.step == 1){
						TutorialLabel.instance.CountUpTrigger();
					}
				}

			} else {
				float bottomY = -0.1f;
				if (transform.position.y <= bottomY) {
					rigidbody.velocity = Vector3.zero;
					transform.position = new Vector3 (transform.position.x, bottomY, transform.position.z);
				}
				else {
					float floatVelocity = 0.01f;
					float force2 = 80f;


					if (rigidbody.velocity.y > floatVelocity) {
						// Rising speed drops by 1.2 for each 16 ms of frame time, so a 33 ms frame
						// removes about 2.5. Horizontal and depth velocity are zeroed as well.
						float t = Time.deltaTime / 0.016f;
						rigidbody.velocity = new Vector3(0, rigidbody.velocity.y - 1.2f * t, 0);
					} else if (touchT) {
						rigidbody.AddForce(0, -5, 0);
					} else {
						rigidbody.AddForce (0, -force2, 0);
					}
				}
			}
		} else if (state == "attack") {
			rigidbody.AddForce(0, -20, 0);
		}
		float topY = 9.5f;
		if (transform.position.y > topY) {
			rigidbody.velocity = Vector3.zero;
			transform.position = new Vector3 (transform.position.x, topY, transform.position.z);
		}

		// The scale shrinks with movement since the last frame and never goes below 0.5. Moving
		// 0.025 sideways gives an x scale of 0.5, and moving 0.3 vertically gives a y scale of
		// 0.5.
		float hTmp = 1f - Mathf.Abs ((prePosX - transform.position.x) / 0.05f);
		hTmp = hTmp < 0.5f ? 0.5f : hTmp;
		float wTmp = 1f - Mathf.Abs ((prePosY - transform.position.y) / 0.6f);
		wTmp = wTmp < 0.5f ? 0.5f : wTmp;
		jellyHead.transform.localScale = new Vector3 (hTmp, wTmp, 1f);
		prePosX = transform.position.x;
		prePosY = transform.position.y;
	}
	void FixedUpdate(){
	}

	private void OnCompleteAttack(){
		state = "default";
	}

	void PushCells(){
		if (targetCellScript) {
			targetCellScript.onPushed(true);
		}
	}
	
	
	public void takeDamage(float damageRecieved){
		if (burstMode) {
			return;		
		}
		if (Time.time < nextDamagable) {
			return;		
		}
		float x = transform.position.x;
		// There is no damage while the player is away from the centre column, as during a sideways
		// Red or Green attack.
		if (x <= -0.5 || 0.5 <= x) {
			return;		
		}
		Camera.main.gameObject.ShakePosition(new Vector3(0.4f, 0.2f, 0), 0.5f);
		hp -= damageRecieved;
		if (hp < 0) {
			hp = 0;		
		}
		if (showHpLabel) {
			hpLabel.text = hp.ToString ();
		}
		if (hp <= 0) {
			// Running out of hp ends the score attack level as a game over and any other level as
			// a failure.
			if (GameManager.instance.level == LevelSelector.SCORE_ATTACK_LEVEL) {
				gameState.OnGameOver();
			} else {
				gameState.OnFailure();
			}
		}
		animator.SetTrigger("OnDamage");
		// The animation trigger and the cooldown still apply on the hit that brings hp to zero.
		nextDamagable = Time.time + 0.5f;
	}
	
	public void onGetItem(){
		Instantiate(itemEffect, transform.position, Quaternion.identity);
	}

	public void charge(){
		if (laserCharge >= 1.0f) {
			return;
		}
		// Each call adds 0.1, and calls stop adding once the charge is at or above 1.
		laserCharge += 0.1f;
		updateLaserUIState ();
	}

	void OnLaserToPlayer(float damageRecieved){
		// The received amount is ignored, so every laser hit costs 1 hp.
		takeDamage (1);
	}

	public void OnStartLaser(){
		burstMode = true;
		burstCount = 0;
		laserCharge = 0f;
		updateLaserUIState ();
	}
}
