using UnityEngine;
using System.Collections;

/// <summary>
/// Lifecycle of a ball: idle or slingshot until touched, then a drag state, then moveMode once
/// released; parachute switches back to moveMode on the next collision.
/// </summary>
public enum BallState
{
	idleMode,
	dragMode,
	moveMode,
	slingshot,
	slingshotDrag,
	parachute
}

public enum BallControlType
{
	X,
	Y,
	XY
}

public enum ResizeType
{
	grow,
	shrink,
	switchSize
}

/// <summary>
/// Drives one ball, either the real ball or a copy, through touch drag, slingshot launch, tilt
/// control, stuck detection, losing and restarting the level.
/// </summary>
public class Ball : MonoBehaviour 
{
	/*************** PUBLIC VARIABLES *************/
	
	//ball control and state	
	public bool isCopy = false;
	public bool isSlingshotAtStart = false;
	public bool ballControl = false;
	public BallControlType ballControlType = BallControlType.Y;
	public BallState ballState = BallState.idleMode;
	
	//Line variables
	public float trailUpdateTime = 0.5f;
	
	//clampX
	public Vector2 minMaxDragX;
	
	//ball restart
	public float timeRestart = 5.0f;
	
	//the following gameobjects
	public GameObject startPlatform;
	public GameObject parachute;
	public GameObject poof;
	
	//audios
	public AudioClip[] colSounds;
	public AudioClip fallSound;
	public AudioClip loseSound;
	public AudioClip stuckSound;
	public AudioClip hopSound;
	public AudioClip slideSound;
	public AudioClip slingshotPrepare;
	public AudioClip slingshotStart;
	
	//animator
	public MegaMorphAnimator animator;
	
	//forces
	public float controlForceVelocity = 20.0f;
	public float slingshotForceMultiplier = 1.0f;
	
	//resize
	public float sizeGrowPercentage = 0.2f;
	public float sizeShrinkPercentage = 0.2f;
	
	//line render
	private float distance = 20.0f;
	private int lineCount = 1;
	public LineRenderer trail;
	
	//position
	public Vector3 ballPos = Vector3.zero;
	
	//Colision particle
	private GameObject colParticles;
	

	
	/*************** PRIVATE VARIABLES *************/
	
	//reference to the camera
	private CameraMovement cameraMovement;
	
	//ref to tutorial
	private Tutorial tutorial;

	//fwd vector to shoot or control the ball
	private Vector3 shootDirection = Vector3.zero;
	
	//line render var
	private float time = 0.0f;
	
	//ball stoped/stucked
	private bool stucked = false;
	private float secondsUntilRestart = 0.0f;
	
	//a life is being lost
	private bool losing = false;
	
	//ball restat
	private int randomizer;
	
	//ball manager
	private BallManager ballManager;
	
	//manager gameObject
	private GameManager manager;
	
	//pivot for slingshot shot force
	private Vector3 shootPivot = Vector3.zero;
	
	//parachute velocity
	private Vector3 parachuteVelocity;
	
	//originalSize
	private Vector3 originalSize;
	
	//Collider slingshot
	private Collider slingCol;
	
	void OnEnable()
	{
		//Reset Trail when the copy is reactivated
		if(isCopy == true && trail)
		{
			ResetTrail();
			SetTrailStart();
		}
		
		//Prevent ball errors
		if(renderer.enabled == false || animator.transform.GetChild(1).renderer.enabled == false)
		{
			animator.transform.GetChild(1).renderer.enabled = true;
			renderer.enabled = true;
		}
		if(collider.enabled == false)
		{
			collider.enabled = true;
		}
	}
	
	//START
	void Start()
	{
		colParticles = GameObject.Find("HitParticle");
		
		// Copies carry their own trail as child 2; the real ball uses the shared scene object
		// named TrailLine.
		if(isCopy == true)
		{
			trail = transform.GetChild(2).GetComponent<LineRenderer>();
		}
		else
		{
			trail = GameObject.Find("TrailLine").GetComponent<LineRenderer>();
		}
		
		//setting line render (trail)
		ResetTrail();
		SetTrailStart();
		
		//get the reference to the camera movement
		cameraMovement = FindObjectOfType(typeof(CameraMovement)) as CameraMovement;
		
		//get reference to the game manager
		manager = FindObjectOfType(typeof(GameManager)) as GameManager;
		
		//ball referenece tutorial manager
		tutorial = FindObjectOfType(typeof(Tutorial)) as Tutorial;
		
		//Setting the ball in FWD direction (not for copys)
		if(isSlingshotAtStart == false && isCopy == false)
		{
			// Faces the character toward the camera side; the 20 units up raise the look target.
			transform.LookAt(-Camera.main.transform.position + Vector3.up * 20.0f);
		}
		
		//set the slingshot
		if(isSlingshotAtStart == true)
		{
			// Child 0 of the tagged slingshot is the shoot zone whose position becomes the launch
			// pivot.
			AttachToSlingshot(GameObject.FindWithTag("slingshot").transform.GetChild(0));
		}
		
		//set other ball stuffs
		if(isSlingshotAtStart == false)
		{
			animator.PlayClip("idle");
			animator.animation.Play("idle");
		}
		else
		{
			// The clip names used here must exist on the animator.
			StartCoroutine(PrepareSlingshot());
			animator.PlayClip("mouth");
		}
		
		//ball position save
		ballPos = transform.position;
		
		//Original size of the ball
		originalSize = transform.localScale;
		
		//ball manager reference
		ballManager = FindObjectOfType(typeof(BallManager)) as BallManager;
		
		//start platform reference
		if(isSlingshotAtStart == false)
		{
			startPlatform = GameObject.FindWithTag("StartPlatform");
		}
		
		//ball parachute null or not
		if(parachute)
		{
			parachute.renderer.enabled = false;
		}
	}
	
	//UPDATE
	
	// A finger lifted in a frame with no physics step is seen here, not in FixedUpdate.
	void Update()
	{
		if(Input.touches.Length > 0 && !tutorial && Input.GetTouch(0).phase == TouchPhase.Ended && (ballState == BallState.dragMode || ballState == BallState.slingshotDrag))
		{
			EndActive();
		}
	}

	void FixedUpdate()
	{
		//dragging control
		if(Input.touches.Length > 0 && !tutorial)
		{
			RaycastHit hit;
			if(Physics.Raycast(Camera.mainCamera.ScreenPointToRay(Input.GetTouch(0).position), out hit, Mathf.Infinity))
			{
				//if is valid object
				if(ballState == BallState.idleMode || ballState == BallState.slingshot)
				{
					if(hit.collider == collider)
					{
						Activate();
					}
				}
			}
			
			//activate drag
			
			if(Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(0).phase == TouchPhase.Stationary)
			{
				//if drag mode move for x
				if(ballState == BallState.dragMode)
				{
				    Vector3 myScreenPos = Vector3.zero;
					if(Camera.mainCamera.isOrthoGraphic == true)
					{
					    myScreenPos = Camera.mainCamera.ScreenToWorldPoint(Input.GetTouch(0).position);
					}
					else
					{
					    // A perspective camera needs a depth, so the touch is projected at
					    // distance 20 from the camera.
					    myScreenPos = Camera.mainCamera.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, distance));
					}
				    // Only x follows the finger, halfway per step, then x is clamped to
				    // minMaxDragX; y and z stay fixed.
				    transform.position = Vector3.Lerp(transform.position, new Vector3(myScreenPos.x, transform.position.y, transform.position.z), 0.5f);
				    transform.position = new Vector3(Mathf.Clamp(transform.position.x, minMaxDragX.x, minMaxDragX.y), transform.position.y, transform.position.z);
				}
				//if slingshot mode move away from pivot
				if(ballState == BallState.slingshotDrag)
				{
					Vector3 myScreenPos = Vector3.zero;
					
					if(Camera.mainCamera.isOrthoGraphic == true)
					{
						// The launch direction points from the finger back through the pivot, so
						// pulling left shoots right.
						shootDirection = shootPivot - Camera.mainCamera.ScreenToWorldPoint(Input.GetTouch(0).position);
					    shootDirection.z = 0;
					    
					    myScreenPos = Camera.mainCamera.ScreenToWorldPoint(Input.GetTouch(0).position);
					    myScreenPos.z = 0;
					}
					else
					{
					    shootDirection = shootPivot - Camera.mainCamera.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, distance));
					    shootDirection.z = 0;
					    
					    myScreenPos = Camera.mainCamera.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, distance));
					    myScreenPos.z = 0;
					}
					
					// While overlapping the slingshot's collider the ball is nudged sideways out
					// of it instead of following the finger.
					if(collider.bounds.Intersects(slingCol.bounds))
					{
						if(transform.position.x > shootPivot.x)
						{
							transform.Translate(Vector3.right * Time.deltaTime);
						}
						else
						{
							transform.Translate(Vector3.left * Time.deltaTime);
						}
					}
					else
					{
					    // The pull is limited to 3 units from the pivot.
					    transform.position = Vector3.Lerp(transform.position, shootPivot + (Vector3.ClampMagnitude(myScreenPos - shootPivot, 3.0f)), 0.5f);
					}
				}
			    
			}
			else if(Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				if(ballState == BallState.dragMode || ballState == BallState.slingshotDrag)
				{
					EndActive();
				}
			} 
			
		}
		
		//control access
		if(ballControl && ballState == BallState.moveMode)
		{
			switch(ballControlType)
			{
				case BallControlType.X:
					rigidbody.AddForce(new Vector3(Input.acceleration.x * controlForceVelocity, 0, 0));
					break;
				case BallControlType.Y:
					// Tilting the device forward or back gives vertical force; acceleration z is
					// used for y.
					rigidbody.AddForce(new Vector3(0, -Input.acceleration.z * controlForceVelocity, 0));
					break;
				case BallControlType.XY:
					rigidbody.AddForce(new Vector3(Input.acceleration.x * controlForceVelocity, -Input.acceleration.z * controlForceVelocity, 0));
					break;
			}
		}
		
		//try again character if the ball is locked
		if(ballState == BallState.moveMode)
		{
			//if the ball hasnt moved for X seconds
			if(rigidbody.velocity.sqrMagnitude < 1.0f)
			{
				secondsUntilRestart += Time.deltaTime;
				if(secondsUntilRestart >= timeRestart && rigidbody.isKinematic == false)
				{
					
					if(isCopy == true)
					{
						// A copy that is the last ball left while the real ball is hidden must
						// lose the level; otherwise it just disappears.
						if(ballManager.GetBallsInGame() == 1 && ballManager.realBall.renderer.enabled == false)
						{
							rigidbody.velocity = Vector3.zero;
							stucked = true;
							FindClonesOrLose();
						}
						else
						{
							rigidbody.velocity = Vector3.zero;
							//instantiate prefab
							Instantiate(poof, transform.position, Quaternion.identity);
							ballManager.DespawnCopyBall (gameObject);
						}
					}
					else
					{
						stucked = true;
						FindClonesOrLose();
					}
					
					secondsUntilRestart = 0.0f;
				}
			}
			else
			{
				secondsUntilRestart = 0.0f;
			}
			
			//play disproval animation
			if(animator.current < 6 && animator.current > 0 && animator.GetTime() >= animator.clips[animator.current].end)
			{
				animator.PlayClip("mouth");
			}
			
			//update trail
			if(renderer.enabled)
			{
				UpdateTrail();
			}
		}
		//Parachute mode
		if(ballState == BallState.parachute && rigidbody.isKinematic == false)
		{
			rigidbody.velocity = parachuteVelocity;
		}
	}
	
	//find for other balls
	public void FindClonesOrLose()
	{
		//kill and remove from game
		if(ballManager.GetBallsInGame() > 1)
		{
			if(isCopy == true)
			{
				//reactivate copy if its necessary
				if(renderer.enabled == false)
				{
					renderer.enabled = true;
					collider.enabled = true;
					animator.transform.GetChild(1).renderer.enabled = true;
				}
				
				rigidbody.velocity = Vector3.zero;
				ballManager.DespawnCopyBall(gameObject);
			}
			else
			{
				renderer.enabled = false;
				collider.enabled = false;
				animator.transform.GetChild(1).renderer.enabled = false;
				rigidbody.isKinematic = true;
				ballState = BallState.idleMode;
			}
		}
		else if(gameObject == ballManager.realBall && ballManager.GetBallsInGame() == 1)
		{
			renderer.enabled = false;
			collider.enabled = false;
			rigidbody.isKinematic = true;
			ballState = BallState.idleMode;
		}
		else if(ballManager.GetBallsInGame() == 1 && ballManager.realBall.renderer.enabled == false || gameObject == ballManager.realBall && ballManager.GetBallsInGame() == 0)
		{
			if(ballState != BallState.idleMode && !losing)
			{
				StartCoroutine(Lose(stucked));
			}
		}
		else 
		{
			ballManager.DespawnCopyBall(gameObject);
		}
	}
	
	//life lost coroutine
	public IEnumerator Lose(bool stucked)
	{
		losing = true;
		if(stucked == true)
		{
			animator.Stop();
			animator.PlayClip("sad");
			animator.animation.Play("sad");
			
			//play audio
			if(manager.soundsEnabled)
			{
				audio.PlayOneShot(stuckSound);
			}
			
			yield return new WaitForSeconds(stuckSound.length);
			Instantiate(poof, transform.position, Quaternion.identity);
			animator.transform.GetChild(1).renderer.enabled = false;
			yield return new WaitForSeconds(1);
		}
		else
		{
			//play audio
			if(manager.soundsEnabled)
			{
				audio.PlayOneShot(loseSound);
			}
			
			yield return new WaitForSeconds(loseSound.length);
		}
		
		if(isCopy == false)
		{
			ballState = BallState.idleMode;
		}
		else
		{
			rigidbody.velocity = Vector3.zero;
		}
		losing = false;
		TryAgain();
	}
	
	private IEnumerator PrepareSlingshot()
	{
		float timePrepare = 0.0f;
		
		//play audio
		if(manager.soundsEnabled)
		{
			audio.PlayOneShot(slingshotPrepare);
		}
		
		
		// For 1.5 seconds the ball eases toward 2.5 units left and 2.5 below the pivot.
		while(timePrepare < 1.5f)
		{
			transform.position = Vector3.Lerp(transform.position, shootPivot - Vector3.right * 2.5f + Vector3.down * 2.5f, Time.deltaTime * 1.5f);
			
			timePrepare += Time.deltaTime;
			
			yield return null;
		}
	}
	
	void OnBecameInvisible()
	{
		// Leaving the screen during flight counts as lost; idle and slingshot balls are exempt so
		// they are not lost before launch.
		if(gameObject.activeInHierarchy && ballState != BallState.idleMode && ballState != BallState.slingshot)
		{
			FindClonesOrLose();
		}
	}
	
	//ball levitate when hit and background music play
	void OnCollisionEnter(Collision col)
	{
		if(col.collider.tag != "LetalContact")
		{
			if(!col.collider.GetComponent<ShackingSticks>() && col.gameObject.name != "Limit")
			{
				// A single shared particle object is moved to the contact point and restarted for
				// every hit.
				colParticles.transform.position = col.contacts[0].point;
				colParticles.SetActive(true);
				colParticles.particleSystem.Stop();
				colParticles.particleSystem.Play();
			}
			if(col.collider.GetComponent<Trampoline>())
			{
				//play audio
				if(manager.soundsEnabled)
				{
					audio.PlayOneShot(hopSound);
				}
			}
			else
			{
				if(!col.collider.GetComponent<Slider>())
				{
					//play audio
					if(manager.soundsEnabled)
					{
						audio.PlayOneShot(colSounds[Random.Range(0, colSounds.Length)]);
					}
					
					//animit ball surprise
					randomizer = Random.Range(2,5);
					animator.PlayClip(randomizer);
				}
			}
		}
		//clon kill and restart
		else
		{
			FindClonesOrLose();
		}
		
		//chech for parachute mode
		if(ballState == BallState.parachute)
		{
			// Any collision closes the parachute and returns to normal flight.
			parachute.renderer.enabled = false;
			ballState = BallState.moveMode;
		}
	}
	
	//SetLineRenderer
	public void SetLineRenderer(LineRenderer renderer)
	{
		trail = renderer;
	}
	
	//set trail start
	public void SetTrailStart()
	{
		// Both points start at the ball; the forward offset puts the line one unit toward the
		// background.
		trail.SetPosition(0, transform.position + Vector3.forward);
		trail.SetPosition(1, transform.position + Vector3.forward);
		
		//set time for update line render
		time = Time.time;
	}
	
	//reset trail
	public void ResetTrail()
	{
		trail.SetVertexCount(2);
		lineCount = 1;
		trail.SetPosition(0, transform.position + Vector3.forward);
		trail.SetPosition(1, transform.position + Vector3.forward);
	}
	
	//method to instantiate and set the points
	void UpdateTrail()
	{
		//set the max time to update the trail, when the actual time fit the updateTimeTrail
		if(Time.time - time > trailUpdateTime)
		{
			//only update if the ball is moving
			if(rigidbody.velocity.magnitude > 0.1f && rigidbody.isKinematic == false)
			{
				// A new vertex is added at most once per trailUpdateTime and only while moving;
				// the last vertex always follows the ball.
				lineCount++;
				trail.SetVertexCount(lineCount + 1);
			
				//reset time for update line render
				time = Time.time;
			}
		}
		
		//set new position with the width info
		trail.SetPosition(lineCount, transform.position + Vector3.forward);
	}
	
	//kill and restart level
	public void TryAgain()
	{
		//trail
		ResetTrail();
		
		//destroy and reset
		if(isCopy == true)
		{
			//reactivate normal copy
			GameObject[] copys = GameObject.FindGameObjectsWithTag("AffectedByWind");
			
			foreach (GameObject copy in copys) 
			{
			    if(copy.GetComponent<Ball>().isCopy == false)
			    {
			        if(copy.renderer.enabled == false)
			        {
			            copy.GetComponent<Ball>().TryAgain();
			            break;
			        }
			    }
			    
			}
			ballManager.DespawnCopyBall(gameObject);
		}
		else
		{
			stucked = false;
			
			//reset animation
			if(isSlingshotAtStart == false)
			{
				animator.PlayClip("idle");
				animator.animation.Play("idle");
			}
			else
			{
				animator.PlayClip("idle");
			}
			
			//setting the ball rotation (inged rotation for character)
			transform.rotation = Quaternion.identity;
			//oritinan size
			transform.localScale = originalSize;
			//vef restart, no teleport
			rigidbody.isKinematic = true;
			
			//reset ball position
			transform.position = ballPos;
			
			//set ball in FWD direction (not for copys)
			if(isSlingshotAtStart == false && isCopy == false)
			{
				transform.LookAt(-Camera.main.transform.position + Vector3.up * 20.0f);
			}
			
			//reactivate start platform
			if(isSlingshotAtStart == false && startPlatform != null)
			{
				startPlatform.renderer.enabled = true;
				startPlatform.collider.enabled = true;
			}
			
			//reestablish ball colliders and renders
			if(renderer.enabled == false || animator.transform.GetChild(1).renderer.enabled == false)
			{
				animator.transform.GetChild(1).renderer.enabled = true;
				renderer.enabled = true;
			}
			if(collider.enabled == false)
			{
				collider.enabled = true;
			}
			
			//update the camera target
			if(cameraMovement)
			{
				cameraMovement.ChangeTarget(ballManager.realBall);
			}
			
			//reactivate stars
			GameObject[] cubes = GameObject.FindGameObjectsWithTag("Item");
			
			for(int i = 0; i < cubes.Length; i++)
			{
				if(cubes[i].GetComponent<Stars>())
				{
					cubes[i].renderer.enabled  = true;
					cubes[i].collider.enabled  = true;
				}
				else
				{
					cubes[i].transform.GetChild(0).particleSystem.Play();
					cubes[i].collider.enabled = true;
				}
			}
			
			
			//revive all destroyable blocks
			GameObject[] destroyableBlocks = GameObject.FindGameObjectsWithTag("movableobjects");
			
			for (int j = 0; j < destroyableBlocks.Length; j++) 
			{
				destroyableBlocks[j].GetComponent<TurnToDestructable>().Restart();
			}
			
			//revive all existing crates
			GameObject[] crates= GameObject.FindGameObjectsWithTag("crates");
			
			for(int k = 0; k < crates.Length;k++)
			{
				crates[k].GetComponent<Crate>().Restart();
			}
			
			if(isSlingshotAtStart == true)
			{
				AttachToSlingshot(GameObject.FindWithTag("slingshot").transform.GetChild(0));
			}
			
			manager.ResetStars();
		}
	}
	
	//OpenParachute
	public void OpenParachute()
	{
		animator.PlayClip("idle");
		// Keeps horizontal speed and falls at 1 unit per second; FixedUpdate holds this velocity
		// every step.
		parachuteVelocity = new Vector3(rigidbody.velocity.x, -1, 0);
		parachute.renderer.enabled = true;
		transform.rotation = Quaternion.identity;
		rigidbody.angularVelocity = Vector3.zero;
		ballState = BallState.parachute;
	}
	
	//attach ball to slingshot
	public void AttachToSlingshot(Transform shootZone)
	{
		slingCol = shootZone.parent.collider;
		rigidbody.isKinematic = true;
		transform.position = shootZone.position;
		shootPivot = shootZone.position;
		ballState = BallState.slingshot;
	}
	
	//Resize method
	public void ResizeBall(ResizeType resizeType)
	{
		switch(resizeType)
		{
			case ResizeType.grow:
				//grow
				transform.localScale *= 1 + sizeGrowPercentage;
				break;
			case ResizeType.shrink:
				//shrink
				transform.localScale *= 1 - sizeShrinkPercentage;
				break;
			case ResizeType.switchSize:
				// Switches between originalSize and 0.75 on each call; an exact comparison is
				// used.
				if(transform.localScale == originalSize)
				{
					transform.localScale = Vector3.one * 0.75f;
				}
				else
				{
					transform.localScale = originalSize;
				}
				break;
		}
	}
	
	//Activate control
	public void Activate()
	{
		//Activate
		if(ballState == BallState.idleMode)
		{
			//deactivate starting platform
			if(isSlingshotAtStart == false && startPlatform)
			{
				startPlatform.renderer.enabled = false;
				startPlatform.collider.enabled = false;
			}
			ballState = BallState.dragMode;
		}
		// Not an else: after the first branch the state is already dragMode, so only one branch
		// runs.
		if(ballState == BallState.slingshot)
		{
			//play audio
			if(manager.soundsEnabled)
			{
				audio.PlayOneShot(slingshotPrepare);
			}
			ballState = BallState.slingshotDrag;
		}
	} 
	
	//END PRESS
	public void EndActive()
	{
		//restart trail
		SetTrailStart();
		
		//Game start
		manager.GameStart();
		
		//setting the ball rotation (inged rotation for character)
		transform.rotation = Quaternion.identity;
		
		animator.PlayClip("start fall");
		animator.animation.Rewind();
		animator.animation.Stop();
		
		//if the state is droped
		if(ballState == BallState.dragMode)
		{
			//play audio
			if(manager.soundsEnabled)
			{
				audio.PlayOneShot(fallSound);
			}
			
			//Ball enter to gamen  field
			rigidbody.isKinematic = false;
			
			//little force to be moved
			rigidbody.AddForce(Vector3.down * 2.0f);
			
			//move Mode
			ballState = BallState.moveMode;
		}
		//if the state is on slingshot drag
		if(ballState == BallState.slingshotDrag)
		{
			//play audio
			if(manager.soundsEnabled)
			{
				audio.PlayOneShot(fallSound);
				audio.PlayOneShot(slingshotStart);
			}
			
			// The squared pull length, clamped to 3.5, scales the impulse; a pull of 1.5 gives
			// 2.25 and anything past about 1.87 gives 3.5.
			float sqrmag = shootDirection.sqrMagnitude;
			//Ball enter to gamen  field
			rigidbody.isKinematic = false;
			
			//move Mode
			ballState = BallState.moveMode;
			
			//ForceMode, rigidbody
			rigidbody.AddForce(shootDirection.normalized * Mathf.Clamp(sqrmag, -3.5f, 3.5f) * slingshotForceMultiplier, ForceMode.Impulse);
		}
	}
	
	//public restart
	public void Restart()
	{
		//instantiate prefab
		Instantiate(poof, transform.position, Quaternion.identity);
		
		animator.transform.GetChild(1).renderer.enabled = false;
		
		ballState = BallState.idleMode;
		TryAgain();
	}
}
