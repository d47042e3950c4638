// The start: a console program that does the engine's part and no more. It builds the scene from
// the game's scripts, then runs frames on the steps typed on standard input (see README.md).
using System;
using System.Linq;
using UnityEngine;

public class Example {
	/// <summary>
	/// Builds the scene, sends Awake and Start once, then treats each input line as an optional
	/// frame count followed by words. For example, "30 run Vertical=1" sets running and the axis,
	/// runs 30 frames and prints one status line. A line with no count, such as "door", still
	/// applies its words and prints, but runs no frame.
	/// </summary>
	public static void Main () {
		GameObject player = new GameObject("Player");
		CharacterController controller = player.AddComponent<CharacterController>();
		PlayerScr playerScr = player.AddComponent<PlayerScr>();
		playerScr.moveSpeed = 5;
		playerScr.runSpeed = 10;
		playerScr.startMoveVelocity = 10;
		playerScr.jumpForce = 8;
		playerScr.reduceJumpVelocity = 16;
		playerScr.gravity = 20;
		GameObject camera = new GameObject("FpsCamera");
		FpsCameraScr cameraScr = camera.AddComponent<FpsCameraScr>();
		// The stub Transform keeps parent only as a reference and does no hierarchy maths, so the
		// camera's position does not follow the player's.
		camera.transform.parent = player.transform;
		playerScr.fpsCamera = camera.transform;
		GameObject manager = new GameObject("WeaponManager");
		WeaponManagerScr weaponScr = manager.AddComponent<WeaponManagerScr>();
		manager.transform.parent = camera.transform;
		weaponScr.fpsCamera = camera.transform;
		GameObject[] guns = { new GameObject("Gun01"), new GameObject("Gun02"), new GameObject("Gun03") };
		// Only the first gun starts active, and the status line names the first active gun it
		// finds.
		guns[1].SetActive(false);
		guns[2].SetActive(false);
		weaponScr.gun01 = guns[0];
		weaponScr.gun02 = guns[1];
		weaponScr.gun03 = guns[2];
		GameObject door = new GameObject("Door");
		DoorScr doorScr = door.AddComponent<DoorScr>();
		doorScr.rotateSpeed = 90;
		doorScr.doorOpenSndMesh = new GameObject("DoorOpenSound").AddComponent<AudioSource>().transform;
		doorScr.doorCloseSndMesh = new GameObject("DoorCloseSound").AddComponent<AudioSource>().transform;
		// The trigger is a box 2 m wide about its position.
		Collider reverseTrigger = new GameObject("ReverseTrigger").AddComponent<Collider>();
		// The player starts at the origin, so a straight walk along +z is inside the box while z
		// is between 3 and 5.
		reverseTrigger.transform.position = new Vector3(0, 0, 4);
		// Remembers the previous frame's state, so OnTriggerExit is called once on leaving rather
		// than on every frame outside.
		bool inReverseTrigger = false;

		// This order is the order in which each message reaches the scripts within a frame.
		MonoBehaviour[] scripts = { playerScr, cameraScr, weaponScr, doorScr };
		// Awake comes before any frame because each frame's step is taken from targetFrameRate,
		// which the stub starts at -1 and the player test expects to be 60 after Awake.
		Send(scripts, "Awake");
		Send(scripts, "Start");
		int frame = 0;
		string line;
		while ((line = Console.ReadLine()) != null) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			int frames = 0;
			// If the first word parses as an integer, it is the frame count and is skipped.
			// Otherwise TryParse leaves frames at 0, and every word is read as a step.
			foreach (string word in words.Skip(words.Length > 0 && int.TryParse(words[0], out frames) ? 1 : 0)) {
				string[] axis = word.Split('=');
				float value;
				if (word == "run" || word == "walk") {
					playerScr.running = word == "run";
				} else if (word == "jump") {
					playerScr.jumping = true;
					playerScr.currentJumpVelocity = 0;
				} else if (word == "door") {
					doorScr.OpenDoor();
				} else if (word == "lock" || word == "unlock") {
					doorScr.isLocked = word == "lock";
				} else if (word == "pause" || word == "resume") {
					cameraScr.gamePaused = word == "pause";
				} else if ((axis[0] == "Horizontal" || axis[0] == "Vertical") && axis.Length == 2 && float.TryParse(axis[1], out value)) {
					// Axis values persist across lines until they are set again, unlike key
					// presses.
					Input.axes[axis[0]] = value;
				} else if (word.Length == 1 && char.IsLetterOrDigit(word[0])) {
					// A single letter or digit counts as a key press for the next frame only. If
					// this line runs no frames, the key waits for a later line's first frame.
					Input.keysDown.Add(word);
				} else {
					// Unknown words are skipped, and the line's frames still run.
					Console.Error.WriteLine("unknown word: " + word);
				}
			}
			for (int i = 0; i < frames; i++) {
				// At 60 frames per second, each frame advances 1/60 s.
				Time.deltaTime = 1f / Application.targetFrameRate;
				Send(scripts, "Update");
				// Clearing after the first Update keeps GetKeyDown true for exactly one frame.
				Input.keysDown.Clear();
				// The physics' part: the player's trigger calls.
				Vector3 offset = player.transform.position - reverseTrigger.transform.position;
				// The check runs after Update, on the moved position, and tests x and z only, so a
				// jump above the box still counts as inside.
				if (Math.Abs(offset.x) < 1 && Math.Abs(offset.z) < 1) {
					playerScr.OnTriggerStay(reverseTrigger);
					inReverseTrigger = true;
				} else if (inReverseTrigger) {
					playerScr.OnTriggerExit();
					inReverseTrigger = false;
				}
				frame++;
			}
			// Reflection collects the name of each public bool field of PlayerScr that is
			// currently true.
			string flags = string.Join(" ", typeof(PlayerScr).GetFields().Where(f => f.FieldType == typeof(bool) && (bool)f.GetValue(playerScr)).Select(f => f.Name));
			Console.WriteLine("frame {0} position {1} move {2:F2} strafe {3:F2} [{4}] grounded {5} door {6:F1} open {7} gun {8} {9}",
				frame, player.transform.position, playerScr.currentMoveVelocity, playerScr.currentStrafeVelocity, flags,
				controller.isGrounded, door.transform.eulerAngles.y, doorScr.doorIsOpen, weaponScr.currentGun, guns.First(g => g.activeSelf).name);
		}
	}

	// Calls the message on each script of an active object that has it, as the engine does.
	static void Send (MonoBehaviour[] scripts, string message) {
		foreach (MonoBehaviour script in scripts) {
			// GetMethod with only a name finds public methods, so a script's message method is
			// called only if it is public.
			if (script.gameObject.activeSelf) script.GetType().GetMethod(message)?.Invoke(script, null);
		}
	}
}
