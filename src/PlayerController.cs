using UnityEngine;

/// <summary>
/// The runner: dragging steers its x between the UI borders, a tap jumps, obstacles crash it.
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
public class PlayerController : MonoBehaviour {

	public bool isDone = true;
	public GameObject animConteiner;
	public float jumpTime = 0.6f;
	public bool isJump;
	public float speed;

	Vector3 downPos;

	void Update () {
		if(Input.GetMouseButtonDown(0)){
			downPos = Input.mousePosition;
		}
		// Only while the run is on, not paused, and not while a button takes the touch.
		if(isDone || !GameController.instance.isStarted || Time.timeScale == 0 || SimpleButton.isSimpleButtonPressed){
			return;
		}
		if(Input.GetMouseButton(0)){
			float x = Mathf.Clamp(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, UIController.instance.leftBorder.position.x, UIController.instance.rightBorder.position.x);
			transform.position = new Vector3(x, transform.position.y, transform.position.z);
		}
		// A release near where the touch began is a tap.
		if(Input.GetMouseButtonUp(0) && (Input.mousePosition - downPos).magnitude <= Screen.height * 0.05f){
			Jump();
		}
	}

	void Jump () {
		if(isJump){
			return;
		}
		isJump = true;
		PlayAnim("jump");
		Invoke("Land", jumpTime);
		SoundsController.instance.jump.Play();
		MissionsEventManager.instance.OnJumpAction();
	}

	void Land () {
		isJump = false;
		PlayAnim("run");
	}

	void PlayAnim (string state) {
		Animator anim = animConteiner.GetComponent<Animator>();
		if(anim){
			anim.Play(state);
		}
	}

	public void SetSpeed (float s) {
		speed = s;
		Animator anim = animConteiner.GetComponent<Animator>();
		if(anim){
			anim.speed = s;
		}
	}

	public void Reset () {
		transform.position = GameController.instance.playerStartPos.position;
		CancelInvoke("Land");
		Land();
	}

	public void StartPlay () {
		isDone = false;
	}

	public void Revive () {
		isDone = false;
		// Hands that caught the player would still overlap it after the revive.
		GameController.instance.angryHands.ResetHands();
	}

	void OnTriggerEnter2D (Collider2D other) {
		GameController game = GameController.instance;
		if(isDone || !game.isStarted){
			return;
		}
		if(other.tag == "Trap"){
			MissionsEventManager.instance.OnTrapAction();
			if(!Model.instance.startBoosts.AntiTrap.isActivated){
				game.SlowGame();
			}
			return;
		}
		if(other.tag == "Wall" || (other.tag == "LowBarrier" && !isJump) || other.tag == AngryHands.tagName || other.tag == Bonus.enemyTag){
			// The shield (which removes the obstacle itself) and the fast start keep the player unhurt.
			if(game.shieldController.isActive || game.fastStartCoinsontroller.isActive){
				return;
			}
			if(game.secondLifeController.isActive){
				game.secondLifeController.UseSecondChance();
				if(other.tag == AngryHands.tagName){
					game.angryHands.ResetHands();
				} else {
					game.fxController.ShowHitFX(other.transform.position);
					Destroy(other.gameObject);
				}
				return;
			}
			isDone = true;
			SoundsController.instance.girlHit.Play();
			game.Bang();
		}
	}
}
