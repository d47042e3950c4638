/*
 * Drives a first-person player through a CharacterController once per frame. Update reads the two
 * input axes, turns them into walk, back, strafe and stop flags, and ramps a signed forward speed
 * and a signed sideways speed toward their targets at a fixed rate. It then adds jump and gravity
 * to the vertical part, moves the controller, and pulls the stored speeds back to the velocity the
 * controller actually reached. Start must run before the first Update, because Update reads
 * fpsCameraScr and characterController on every frame.
 */
using UnityEngine;

[System.Serializable]
public class PlayerScr : MonoBehaviour {
	/// <summary>
	/// Target speeds in units per second for normal and running movement; moving back and strafing
	/// left use the negative of these values.
	/// </summary>
	public float moveSpeed = 5.0F; 
	public float runSpeed = 10; 
	/// <summary>
	/// Ramp rate in units per second squared, used for speeding up and for slowing down. With zero,
	/// the speeds never change.
	/// </summary>
	public float startMoveVelocity; 
	/// <summary>
	/// Signed speed along the local forward axis: positive is forward, negative is backward. The
	/// strafe value works the same way along the local right axis, with positive meaning right.
	/// </summary>
	public float currentMoveVelocity; 
	public float currentStrafeVelocity; 
	/// <summary>
	/// The jump ramp raises currentJumpVelocity toward jumpForce at reduceJumpVelocity per second,
	/// and fakeJumpVelocity is the gap between them, so upward speed falls from jumpForce toward
	/// zero.
	/// </summary>
	public float jumpForce; 
	public float reduceJumpVelocity; 
	public float currentJumpVelocity; 
	/// <summary>
	/// Subtracted as gravity times deltaTime from a vertical value that is zeroed at the end of
	/// each frame, so the downward push does not build up from frame to frame.
	/// </summary>
	public float gravity = 20.0F; 
	public CharacterController characterController; 
	public bool walking; 
	public bool walkingBack; 
	public bool running; 
	public bool strafingLeft; 
	public bool strafingRight; 
	public bool stopWalking; 
	public bool stopWalkingBack; 
	public bool stopStrafingLeft; 
	public bool stopStrafingRight; 
	public bool jumping; 
	/// <summary>
	/// Forward/back and strafe motion are held in separate vectors and summed before the move.
	/// </summary>
	public Vector3 moveDirection = new Vector3(0, 0, 0); 
	public Vector3 moveDirection2 = new Vector3(0, 0, 0); 
	public Vector3 controllerVelocity = new Vector3(0, 0, 0); 
	public float controllerVelocityZ; 
	public int currentRoom; 
	public float fakeJumpVelocity; 
	public float horizontalAxis; 
	public float verticalAxis; 
	public Transform fpsCamera; 
	public FpsCameraScr fpsCameraScr; 
	/// <summary>
	/// Set while overlapping a collider named ReverseTrigger; nothing in this class reads it.
	/// </summary>
	public bool inReverseTrigger; 

	public virtual void Awake () {
		// Caps the frame rate, which fixes the usual deltaTime used in the ramps below (about 1/60
		// s).
		Application.targetFrameRate = 60;
	}

	public virtual void Start () {
		// fpsCamera has to be assigned and has to carry an FpsCameraScr, or the first Update fails
		// when it reads gamePaused.
		characterController = this.GetComponent<CharacterController>();
		fpsCameraScr = fpsCamera.gameObject.GetComponent<FpsCameraScr>();
	}

	public virtual void Update () {
		// Axis input
		if (!fpsCameraScr.gamePaused) {
			// While the game is paused the axes keep their last values, so movement states carry
			// on unchanged.
			horizontalAxis = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal");
			verticalAxis = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Vertical");
		}
		// Player States
		if (verticalAxis == 0 && walking) {
			// A state stops only when the axis is exactly zero. An axis at 0.2 after walking keeps
			// the player walking, because it neither clears the state nor crosses the 0.29 start
			// threshold.
			walking = false;
			stopWalking = true;
		}
		if (verticalAxis == 0 && walkingBack) {
			walkingBack = false;
			stopWalkingBack = true;
		}
		// Player States Horizontal
		if (horizontalAxis == 0 && strafingLeft) {
			strafingLeft = false;
			stopStrafingLeft = true;
		}
		if (horizontalAxis == 0 && strafingRight) {
			strafingRight = false;
			stopStrafingRight = true;
		}
		// Player Walking
		if (verticalAxis > 0.29f && walking == false) {
			// A state starts only past 0.29. Starting it clears the opposite direction and both
			// stop flags, so a deceleration that is still running is cancelled and the ramp
			// carries on from the current signed speed.
			walking = true;
			walkingBack = false;
			stopWalking = false;
			stopWalkingBack = false;
		}
		// Player Walking Back
		if (verticalAxis < -0.29f && walkingBack == false) {
			walkingBack = true;
			walking = false;
			stopWalking = false;
			stopWalkingBack = false;
		}
		// Player Strafing Left
		if (horizontalAxis < -0.29f && strafingLeft == false) {
			strafingLeft = true;
			strafingRight = false;
			stopStrafingLeft = false;
			stopStrafingRight = false;
		}
		// Player Strafing Right
		if (horizontalAxis > 0.29f && strafingRight == false) {
			strafingRight = true;
			strafingLeft = false;
			stopStrafingRight = false;
			stopStrafingLeft = false;
		}
		// Player Walking Controller
		if (walking) {
			// Walking ramps toward runSpeed when running is set and toward moveSpeed otherwise,
			// moving from either side and clamping so it never overshoots the target.
			moveDirection = transform.TransformDirection(Vector3.forward);
			// Run
			if (running) {
				if (currentMoveVelocity < runSpeed) {
					// For example, with startMoveVelocity 30 at 1/60 s per frame, the speed rises
					// by 0.5 per frame, so walking from rest reaches a moveSpeed of 5 in 10
					// frames.
					currentMoveVelocity += startMoveVelocity * Time.deltaTime;
					if (currentMoveVelocity > runSpeed) {
						currentMoveVelocity = runSpeed;
					}
				} else if (currentMoveVelocity > runSpeed) {
					currentMoveVelocity -= startMoveVelocity * Time.deltaTime;
					if (currentMoveVelocity < runSpeed) {
						currentMoveVelocity = runSpeed;
					}
				}
			}
			// Idle to Walk
			else if (currentMoveVelocity < moveSpeed) {
				currentMoveVelocity += startMoveVelocity * Time.deltaTime;
				if (currentMoveVelocity > moveSpeed) {
					currentMoveVelocity = moveSpeed;
				}
			}
			// Run to Walk
			else if (currentMoveVelocity > moveSpeed) {
				currentMoveVelocity -= startMoveVelocity * Time.deltaTime;
				if (currentMoveVelocity < moveSpeed) {
					currentMoveVelocity = moveSpeed;
				}
			}
			//  Player moving
			moveDirection *= currentMoveVelocity;
		}
		// Player Walking Back Controller
		if (walkingBack) {
			// Moving back reuses the forward vector and relies on currentMoveVelocity going
			// negative, down to -moveSpeed or -runSpeed.
			moveDirection = transform.TransformDirection(Vector3.forward);
			// Run
			if (running) {
				if (currentMoveVelocity > -runSpeed) {
					currentMoveVelocity -= startMoveVelocity * Time.deltaTime;
					if (currentMoveVelocity < -runSpeed) {
						currentMoveVelocity = -runSpeed;
					}
				} else if (currentMoveVelocity < -runSpeed) {
					currentMoveVelocity += startMoveVelocity * Time.deltaTime;
					if (currentMoveVelocity > -runSpeed) {
						currentMoveVelocity = -runSpeed;
					}
				}
			}
			// Idle to Walk
			else if (currentMoveVelocity > -moveSpeed) {
				currentMoveVelocity -= startMoveVelocity * Time.deltaTime;
				if (currentMoveVelocity < -moveSpeed) {
					currentMoveVelocity = -moveSpeed;
				}
			}
			// Run to Walk
			else if (currentMoveVelocity < -moveSpeed) {
				currentMoveVelocity += startMoveVelocity * Time.deltaTime;
				if (currentMoveVelocity > -moveSpeed) {
					currentMoveVelocity = -moveSpeed;
				}
			}
			//  Player moving
			moveDirection *= currentMoveVelocity;
		}
		// Strafing Right
		if (strafingRight) {
			// Strafing mirrors the walk logic on the local right axis, with currentStrafeVelocity
			// and moveDirection2.
			moveDirection2 = transform.TransformDirection(Vector3.right);
			// Run Stafe
			if (running) {
				if (currentStrafeVelocity < runSpeed) {
					currentStrafeVelocity += startMoveVelocity * Time.deltaTime;
					if (currentStrafeVelocity > runSpeed) {
						currentStrafeVelocity = runSpeed;
					}
				} else if (currentStrafeVelocity > runSpeed) {
					currentStrafeVelocity -= startMoveVelocity * Time.deltaTime;
					if (currentStrafeVelocity < runSpeed) {
						currentStrafeVelocity = runSpeed;
					}
				}
			}
			// Idle to Strafe
			else if (currentStrafeVelocity < moveSpeed) {
				currentStrafeVelocity += startMoveVelocity * Time.deltaTime;
				if (currentStrafeVelocity > moveSpeed) {
					currentStrafeVelocity = moveSpeed;
				}
			}
			// Run to Strafe
			else if (currentStrafeVelocity > moveSpeed) {
				currentStrafeVelocity -= startMoveVelocity * Time.deltaTime;
				if (currentStrafeVelocity < moveSpeed) {
					currentStrafeVelocity = moveSpeed;
				}
			}
			//  Player moving
			moveDirection2 *= currentStrafeVelocity;
		}
		//  Strafing Left
		if (strafingLeft) {
			moveDirection2 = transform.TransformDirection(Vector3.right);
			// Run  strafe left
			if (running) {
				if (currentStrafeVelocity > -runSpeed) {
					currentStrafeVelocity -= startMoveVelocity * Time.deltaTime;
					if (currentStrafeVelocity < -runSpeed) {
						currentStrafeVelocity = -runSpeed;
					}
				} else if (currentStrafeVelocity < -runSpeed) {
					currentStrafeVelocity += startMoveVelocity * Time.deltaTime;
					if (currentStrafeVelocity > -runSpeed) {
						currentStrafeVelocity = -runSpeed;
					}
				}
			}
			// Idle to srafe left
			else if (currentStrafeVelocity > -moveSpeed) {
				currentStrafeVelocity -= startMoveVelocity * Time.deltaTime;
				if (currentStrafeVelocity < -moveSpeed) {
					currentStrafeVelocity = -moveSpeed;
				}
			}
			// Run to  strafe left
			else if (currentStrafeVelocity < -moveSpeed) {
				currentStrafeVelocity += startMoveVelocity * Time.deltaTime;
				if (currentStrafeVelocity > -moveSpeed) {
					currentStrafeVelocity = -moveSpeed;
				}
			}
			//  Player moving
			moveDirection2 *= currentStrafeVelocity;
		}
		// Player Idle
		if (stopWalking) {
			// This handles both signs because the speed can still be negative, for example when
			// forward input returns to zero right after reversing.
			moveDirection = transform.TransformDirection(Vector3.forward);
			// Player decelerating forward
			if (currentMoveVelocity > 0) {
				currentMoveVelocity -= startMoveVelocity * Time.deltaTime;
				if (currentMoveVelocity <= 0) {
					// The flag clears only once the speed reaches zero, so the slowdown keeps
					// running over later frames after the input is released.
					stopWalking = false;
					currentMoveVelocity = 0;
				}
			}
			// Player decelerating in reverse
			else if (currentMoveVelocity < 0) {
				currentMoveVelocity += startMoveVelocity * Time.deltaTime;
				if (currentMoveVelocity >= 0) {
					stopWalking = false;
					currentMoveVelocity = 0;
				}
			}
			//  Player moving
			moveDirection *= currentMoveVelocity;
		}
		//  Player Idle Back
		if (stopWalkingBack) {
			moveDirection = transform.TransformDirection(Vector3.forward);
			// Player decelerating in reverse
			if (currentMoveVelocity < 0) {
				currentMoveVelocity += startMoveVelocity * Time.deltaTime;
				if (currentMoveVelocity >= 0) {
					stopWalkingBack = false;
					currentMoveVelocity = 0;
				}
			}
			//  Player decelerating forward
			else if (currentMoveVelocity > 0) {
				currentMoveVelocity -= startMoveVelocity * Time.deltaTime;
				if (currentMoveVelocity <= 0) {
					stopWalkingBack = false;
					currentMoveVelocity = 0;
				}
			}
			//  Player moving
			moveDirection *= currentMoveVelocity;
		}
		// Player Stopped Strafing Right
		if (stopStrafingRight) {
			moveDirection2 = transform.TransformDirection(Vector3.right);
			//  Player decelerating forward
			if (currentStrafeVelocity > 0) {
				currentStrafeVelocity -= startMoveVelocity * Time.deltaTime;
				if (currentStrafeVelocity <= 0) {
					stopStrafingRight = false;
					currentStrafeVelocity = 0;
				}
			}
			// Player decelerating in reverse
			else if (currentStrafeVelocity < 0) {
				currentStrafeVelocity += startMoveVelocity * Time.deltaTime;
				if (currentStrafeVelocity >= 0) {
					stopStrafingRight = false;
					currentStrafeVelocity = 0;
				}
			}
			//  Player moving
			moveDirection2 *= currentStrafeVelocity;
		}
		//  Player Stopped Strafing Left
		if (stopStrafingLeft) {
			moveDirection2 = transform.TransformDirection(Vector3.right);
			// Player decelerating in reverse
			if (currentStrafeVelocity < 0) {
				currentStrafeVelocity += startMoveVelocity * Time.deltaTime;
				if (currentStrafeVelocity >= 0) {
					stopStrafingLeft = false;
					currentStrafeVelocity = 0;
				}
			}
			//  Player decelerating forward
			else if (currentStrafeVelocity > 0) {
				currentStrafeVelocity -= startMoveVelocity * Time.deltaTime;
				if (currentStrafeVelocity <= 0) {
					stopStrafingLeft = false;
					currentStrafeVelocity = 0;
				}
			}
			//  Player moving
			moveDirection2 *= currentStrafeVelocity;
		}
		//  Player Jumping
		moveDirection += moveDirection2;
		// Removes any vertical part of the transformed directions, so a tilted transform cannot
		// push the player up or down; only jump and gravity set the vertical part.
		moveDirection.y = 0;
		if (jumping) {
			if (currentJumpVelocity < jumpForce) {
				// Example: jumpForce 10, reduceJumpVelocity 20 and 1/60 s per frame give
				// currentJumpVelocity 0.333 and an upward speed of 9.667 on the first frame,
				// reaching zero after 0.5 s.
				currentJumpVelocity += reduceJumpVelocity * Time.deltaTime;
				if (currentJumpVelocity >= jumpForce) {
					currentJumpVelocity = jumpForce;
				}
				fakeJumpVelocity = jumpForce - currentJumpVelocity;
			}
			// Move takes a displacement rather than a velocity, so after gravity is subtracted the
			// summed vector is scaled by deltaTime. jumping is cleared as soon as the controller
			// reports it is grounded.
			moveDirection.y += fakeJumpVelocity;
		}
		//  Applying gravity
		moveDirection.y -= gravity * Time.deltaTime;
		//  Handling of all the movement coming from the player controller.
		characterController.Move(moveDirection * Time.deltaTime);
		// Set to False
		if (characterController.isGrounded) jumping = false;
		// Controller velocity in local space
		controllerVelocity = transform.InverseTransformDirection(characterController.velocity);
		//  Work-around to make sure the player doesn't resume walk speed when he bumps into an object
		if (Mathf.Round(currentMoveVelocity) != Mathf.Round(controllerVelocity.z)) {
			// If a collision slowed the controller, the actual local velocity replaces the stored
			// speed. For example, a stored 5 against a wall that allows 0.2 rounds to 5 against 0,
			// so the speed becomes 0.2 and the ramp restarts from there.
			currentMoveVelocity = controllerVelocity.z;
		}
		//  Work-around to make sure the player doesn't resume walk speed when he bumps into an object
		if (Mathf.Round(currentStrafeVelocity) != Mathf.Round(controllerVelocity.x)) {
			currentStrafeVelocity = controllerVelocity.x;
		}
		//  Work-around to make sure the player doesn't resume jump speed when he bumps into an object
		if (characterController.isGrounded == false) {
			// This does the same for the vertical part while airborne: an upward speed that
			// differs from jump minus gravity is read back into currentJumpVelocity, so the jump
			// ramp carries on from the observed speed.
			if (Mathf.Round(fakeJumpVelocity - (gravity * Time.deltaTime)) != Mathf.Round(controllerVelocity.y)) {
				// moveDirection.y is only a scratch value here, because it is zeroed two lines
				// later.
				moveDirection.y = controllerVelocity.y + (gravity * Time.deltaTime);
				currentJumpVelocity = jumpForce - moveDirection.y;
			}
		}
		// Clears the forward/back vector so the next frame starts from zero; moveDirection2 is not
		// cleared here.
		moveDirection = Vector3.zero;
	}

	public virtual void OnTriggerStay (Collider collider) {
		// OnTriggerStay runs every physics step while the overlap lasts, so the flag is set again
		// even after an exit from some other trigger.
		if (collider.name == "ReverseTrigger") {
			inReverseTrigger = true;
		}
	}

	public virtual void OnTriggerExit () {
		// The method takes no collider, so leaving any trigger clears the flag, not just
		// ReverseTrigger.
		inReverseTrigger = false;
	}
}
