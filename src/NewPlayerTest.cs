using UnityEngine;
using System.Collections;

/// <summary>
/// Runner player driven by a CharacterController. It reads and writes the shared GBL flags for
/// power-ups, timers and game over.
/// </summary>
public class NewPlayerTest : MonoBehaviour {

	public delegate void OnGameOver();
	public static event OnGameOver onGameOver;
	public float maxSpeed;							//store the players max speed
	public GameObject[] magnet; 					//store the magnet FX.
	public Material playerMaterial;					//store the player material information at runtime.
	public Texture2D invisible;						//store invisible texture.
	public Texture2D normal;						//store player normal texture.
	public GameObject jetPack;						//store the player jetback model
	public GameObject goldenShoeL;					//stores left golden shoe model.
	public GameObject goldenShoeR;					//store right golden shoe model.
	public GameObject bag;							//store player's bag.
	internal bool jumpAnim, slide, moveLeft, moveRight;
	public float lastSlideTime, speed = 6f;			//track the total time between sliding.
	public float jumpSpeed = 8f, gravity = 9.81f;		//player's jumping and gravity speed respectively.
	public bool startRunning;						//check to begin running.
	private CharacterController controller;			//store the Charecter Controller attached to the player gameobject.
	private Vector3 moveDirection = Vector3.zero;	//used to calculate new direction after each update.

	//player properties
	private bool jump;								//store true/false depending on the input.
	private float jetPackTime, jetPackUpTime;			//track the usage time of player's jetpack.
	public bool jetPackToggle;						//toggler to enable and disable the player's jetpack.
	private RaycastHit hit;							//casted ray to detect incoming vehicle.
	private bool isVehicleAhead;					//determine if there is any vehicle in front of the player.
	internal bool thrown;							//check if the player is thrown by the truck.
	private bool isTripped;							//check if the player has stumble upon any obstacle.
	private float nxtTripTime;						//time until the trip state is reset.
	private float nxtTimeCount;						//countdown to track the total time played by the player.
	private bool startTime;
	private float nxtTime;
	public Transform camTarget;						//track the camera target attached to the player.
	private float sides = 1.4f;
	private bool boostToggle;						//toggle the boost function.

	private void Awake(){
		controller = (CharacterController)gameObject.GetComponent("CharacterController");
		// Kept disabled until StartRunning, so the player cannot move before the run begins.
		controller.enabled = false;
	}

	private void Start () {
		InvisibleOff ();
		startTime = true;
		animation.Play("Running");
		animation["Running"].speed = 2;
		animation["GoldenRun"].speed = 2;
	}

	private void Update () {
		if (startRunning && !GBL.GAME_OVER && controller){
			if(controller.isGrounded){
				// Forward speed is only recomputed while grounded. In the air the last velocity
				// carries over, so a jump keeps its launch speed.
				moveDirection = new Vector3(0,0,1);
				moveDirection = transform.TransformDirection(moveDirection);

				//adjust speed according to the power up.
				if(!GBL.IS_BOOST_ON && !GBL.IS_HEAD_START_ON) {
					moveDirection *= speed;
				} else {
					if (!boostToggle){boostToggle = true;}
					
					// Head start outranks boost when both are on: 50 against 22 units per second.
					if(GBL.IS_HEAD_START_ON) {
						moveDirection *= 50f;
					} else {
						moveDirection *= 22f;
					}
				}
				
				if(jump) {
					Jump ();
				}
			}
			
			//enable the jetpack.
			if(jetPackToggle){
				jetPackToggle = false;
				JetPack();
			}

			//if the player is in the jetpack mode.
			if(GBL.IS_JETPACK_ON){
				// The lift phase ends after 2 s (jetPackUpTime) or above y 8. Zeroing vertical
				// speed then holds the altitude.
				if(Time.time > jetPackUpTime || transform.position.y > 8) {
					animation.CrossFade("JetPackLoop");
					moveDirection.y = 0;
				}
			}

			//when the jetpack mode is over or during head start mode then player come back to his feet.
			if (GBL.IS_JETPACK_ON && (Time.time > jetPackTime)) {
				Camera.mainCamera.SendMessage("JetEnd");	//play the camera animation.
				// Taken off each frame without deltaTime, so the descent speeds up per frame
				// rather than per second.
				moveDirection.y -= 9.8f;
				animation.CrossFade("JetPackClose");
				
				//return the player on his feet.
				if(controller.isGrounded){
					//clear the jetpack coins.
					GBL.P_M_G.RemoveJetPackCoins();
					
					jetPack.SetActive(false);
					if(bag){bag.SetActive(true);}

					GBL.IS_JETPACK_ON = false;
					if(GBL.IS_HEAD_START_ON) { GBL.IS_HEAD_START_ON = false;}	//disable the head start.
					PlayRunAnimation();
					// Invisibility ends with the jetpack unless its own power-up timer still runs.
					GBL.IS_INVISIBLE_ON = Time.time <= GBL.INVISIBLE_OFF_TIME;
				}
			}
			
			//apply gravity.
			if (!GBL.IS_JETPACK_ON){
				// Skipped in jetpack mode, where the descent above handles the fall.
				moveDirection.y -= gravity * Time.deltaTime;
			}

			//move player's body.
			controller.Move(moveDirection * Time.deltaTime);

			//Reset the jump animation.
			if(jumpAnim && controller.isGrounded) {
				jumpAnim = false;
				if(!slide) {
					PlayRunAnimation();
				}
			}

			//reset player trip for obstacle.
			if(isTripped && Time.time > nxtTripTime) {
				isTripped = false;
			}

			//check player collision with the vehicle.
			Vector3 v = transform.position;
			// The ray starts 1 ahead and 0.3 up and reaches 10 units along world +z. A vehicle hit
			// turns the next jump into a roll.
			v.z++;
			v.y += 0.3f;
			
			if (Physics.Raycast (v, Vector3.forward, out hit, 10)) {
				if(hit.collider.CompareTag("Vehicle")){
					isVehicleAhead = true;
					
					if(!AudioController.IsPlaying("CarHorn")) {
						AudioController.Play("CarHorn");
					}
				}else {
					isVehicleAhead = false;
				}
			} else {
				isVehicleAhead = false;
			}
			
			//have a check for power ups if there are any power-ups active.
			if(GBL.IS_MAGNET_ON && Time.time > GBL.MAGNET_OFF_TIME) {
				GBL.IS_MAGNET_ON = false;
				MagnetOff();
			}
			
			if(GBL.IS_BOOST_ON && Time.time > GBL.BOOST_OFF_TIME) {
				GBL.IS_BOOST_ON = false;
				BoostOff();
				boostToggle = false;
			}
			
			// Not switched off during the jetpack, because JetPack turns invisibility on itself.
			if(GBL.IS_INVISIBLE_ON && !GBL.IS_JETPACK_ON && Time.time > GBL.INVISIBLE_OFF_TIME) {
				InvisibleOff();
				GBL.IS_INVISIBLE_ON = false;
			}
			
			if(GBL.IS_GOLDENBOOTS_ON && Time.time > GBL.GOLDENBOOTS_OFF_TIME) {
				GBL.IS_GOLDENBOOTS_ON = false;
				GoldenBootsOff();
			}
			
			if(GBL.IS_DOUBLECOINS_ON && Time.time > GBL.DOUBLECOINS_OFF_TIME) {
				GBL.IS_DOUBLECOINS_ON = false;
			}
		}
	}

	private void FixedUpdate() {
		if(!GBL.GAME_OVER) {
			// Runs once per second. TIME goes up by 1 and speed by 0.02 until it reaches maxSpeed;
			// from 6, reaching 8 takes 100 s.
			if(startTime && Time.time > nxtTimeCount) {
				nxtTimeCount = Time.time + 1;
				GBL.TIME++;
				if(speed < maxSpeed){ speed += 0.02f;}
				GBL.PLAYER_SPEED = speed;
			}

			// DISTANCE is the raw z position. PMG uses it for difficulty and power-up spacing.
			GBL.DISTANCE = transform.position.z;
		}
	}
	
	private void Jump() {
		GBL.TOTAL_JUMPS ++;
		if(GBL.IS_GOLDENBOOTS_ON) {
			animation["Jump"].speed = 0.5f;
		}else{
			animation["Jump"].speed = 1.0f;
		}
		
		if(slide){slide = false;}
		
		jump = false;
		jumpAnim = true;
		
		if(GBL.IS_GOLDENBOOTS_ON) {
			AudioController.Play("Jump");
			animation.CrossFade("Jump");
			// Golden boots add 2.5, so the jump speed is 10.5 with the default jumpSpeed of 8.
			moveDirection.y = jumpSpeed + 2.5f;
		} else {
			
			if(isVehicleAhead) {	//roll over the car
				AudioController.Play("Roll");
				GBL.CAR_JUMP++;
				animation.CrossFade("Roll");
			} else {			//simple jump
				AudioController.Play("Jump");
				animation.CrossFade("Jump");
			}
			
			moveDirection.y = jumpSpeed;
		}
	}
	
	
	private void JetPack() {
		jetPack.SetActive(true);
		if(bag){bag.SetActive(false);}

		//check if the player is using the head start powerup or jetpack.
		if(GBL.IS_HEAD_START_ON) {
			//use the head start time.
			jetPackTime = Time.time + GBL.HEAD_START_TIME;
		} else {
			//or use the jetpack power up time.
			jetPackTime = Time.time + GBL.JETPACK_POWER_UP_TIME;
		}
		
		// Sets when the 2 s lift phase ends; Update holds altitude after that.
		jetPackUpTime = Time.time + 2;		//close jetpack open.
		GBL.IS_JETPACK_ON = true;
		GBL.IS_INVISIBLE_ON = true;
		animation["JetPackOpen"].speed = 0.5f;
		animation.Play("JetPackOpen");
		
		//only place the coins for non-headstart jetback.
		if(!GBL.IS_HEAD_START_ON) {
			// One coin row per whole second of power-up time; the cast drops the fraction.
			GBL.P_M_G.PlaceJetPackCoins(transform.position, (int)GBL.JETPACK_POWER_UP_TIME);
		}
		
		moveDirection.y = 8;
		Camera.mainCamera.SendMessage("JetStart");
	}
	
	
	public void HeadStart() {
		GBL.IS_HEAD_START_ON = true;
		// Update sees the toggle on its next frame and runs JetPack with the head start duration.
		jetPackToggle = true;
	}

	
	private IEnumerator Slide() {
		// The next slide is allowed 1 s later; MoveDown ignores input until then.
		lastSlideTime = Time.time + 1;
		slide = true;
		
		if(transform.position.x == 0) {
			GBL.CENTER_SLIDE ++;
		}
		
		Camera.mainCamera.SendMessage("SlideStart");
		AudioController.Play("Slide", 0.5f);
		animation.CrossFade("SlideStart");
		
		if (!GBL.GAME_OVER) {
			// A Jump during the wait clears slide. The end animation is then skipped, but the
			// camera still gets SlideEnd.
			if(slide)
				yield return new WaitForSeconds(1);
		}
		
		if (!GBL.GAME_OVER) {
			if (slide) {
				animation.CrossFade("SlideEnd");
				animation.CrossFadeQueued(GBL.IS_GOLDENBOOTS_ON ? "GoldenRun" : "Running");
				slide = false;
			}
		}
		
		Camera.mainCamera.SendMessage("SlideEnd");
	}
	
	
	public void MoveLeft() {
		// Lanes sit at -1.4, 0 and 1.4. The exact comparison works because Move always ends with x
		// exactly on the target.
		if(transform.position.x == sides) {
			StartCoroutine(Move(0));
		} else {
			StartCoroutine(Move(-sides));
		}
	}
	
	
	public void MoveRight() {
		if(transform.position.x == -sides) {
			StartCoroutine(Move(0));
		} else {
			StartCoroutine(Move(sides));
		}
	}
	
	
	public void MoveUp() {
		jump = true;
	}
	
	
	public void MoveDown() {
		if(Time.time < lastSlideTime  || GBL.IS_JETPACK_ON) {
			return;
		}

		GBL.TOTAL_SLIDE ++;
		StartCoroutine(Slide());
	}

	private void PlayerTrip() {
		// The first trip shakes the camera and opens a 10 s window. A second trip inside that
		// window makes the player fall.
		if(!isTripped) {
			Camera.main.gameObject.SendMessage("ShakeCamera");
			nxtTripTime = Time.time + 10;
			isTripped = true;
		} else {
			PlayerFall();
		}
	}
	
	
	private void PlayerFall() {
		GBL.IS_PLAYER_FALL_IN_PIT = true;
		GameOver();
		StartCoroutine(PlayDie());
	}
	
	
	private void PlayerThrow() {
		thrown = true;
		GameOver();
		animation.CrossFade("FallBackward");
		AudioController.Play("CarHit");
		
		//replace the controller with the collider.
		Destroy(gameObject.GetComponent<CharacterController>());
		
		BoxCollider bc = gameObject.AddComponent<BoxCollider>();
		Vector3 v3 = new Vector3(0, 0.51f, 0);
		bc.center = v3;
		
		gameObject.AddComponent<Rigidbody>();
		
		// Knocks the body toward the camera at 6.6 units per second while it spins backward.
		rigidbody.velocity = (Camera.main.transform.position - transform.position).normalized * 6.6f;
		rigidbody.angularVelocity = transform.right * -5;
		
		// This changes gravity for every rigidbody in the scene, not only the player.
		Physics.gravity = new Vector3(0, -5.5f, 0);
	}

	//main game over function.
	private void GameOver() {
		GBL.GAME_OVER = true;
		AudioController.Stop("BgInGame", 2);
		
		//stop the game. Invoke game over.
		if (onGameOver != null)
			onGameOver();
	}

	private IEnumerator PlayDie()
	{
		if (controller) {
			// Drops the player to the ground with its own gravity, then moves it 0.5 forward
			// before the fall animation.
			while (!controller.isGrounded) {

				moveDirection.x = 0;
				moveDirection.z = 0;
	
				moveDirection.y -= gravity * Time.deltaTime;
				controller.Move(moveDirection * Time.deltaTime);
				yield return 0;
			}
			
			Vector3 pos = new Vector3();
			pos = transform.position;
			AudioController.Play("PitFall");
			pos.z += 0.5f;
			animation.CrossFade("FallForward");
			transform.position = pos;
		
			yield return new WaitForSeconds(0.25f);
		}
	}
	
	
	private IEnumerator Move(float target) {
		AudioController.Play("Move", 0.3f);
		
		float i = 0;
		// i gains 5 per second, so a lane change takes about 0.2 s.
		int rate = 5;
		Vector3 pos = new Vector3();
		
		while(i < 1) {
			i += rate * Time.deltaTime;
			pos = transform.position;
			// Lerping from the current x with a growing i eases the motion. Once i reaches 1, x
			// lands exactly on the target.
			pos.x = Mathf.Lerp(pos.x, target, i);
			transform.position = pos;
			
			yield return 0;
		}
		
		moveLeft = false;
		moveRight = false;
	}
	
	
	public void MagnetOn() {
		foreach(GameObject go in magnet) {
			go.SetActive(true);
		}
	}
	
	
	public void MagnetOff() {
		foreach(GameObject go in magnet) {
			go.SetActive(false);
		}
	}
	
	
	public void BoostOn() {
		InvisibleOn();
		animation["Running"].speed = 3f;
	}
	
	public void BoostOff() {
		InvisibleOff();
		animation["Running"].speed = 2f;
	}

	
	public void InvisibleOn() {
		playerMaterial.mainTexture = invisible;
	}
	
	public void InvisibleOff() {
		playerMaterial.mainTexture = normal;
	}
	
	public void GoldenBootsOn() {
		goldenShoeL.SetActive(true);
		goldenShoeR.SetActive(true);
		PlayRunAnimation();
	}
	
	public void GoldenBootsOff() {
		goldenShoeL.SetActive(false);
		goldenShoeR.SetActive(false);
		PlayRunAnimation();
	}

	public void PlayRunAnimation() {
		if(GBL.IS_GOLDENBOOTS_ON){
			animation.CrossFade("GoldenRun");
		} else {
			animation.CrossFade("Running");
		}
	}

	#region Accessor
	public void StartRunning() {
		controller.enabled = true;
		startRunning = true;
	}
	#endregion
	
}
