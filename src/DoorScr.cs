using System;

using UnityEngine;

[Serializable]
public class DoorScr : MonoBehaviour
{
	/// <summary>
	/// Degrees turned in the latest frame. It is reset to 0 whenever a swing starts.
	/// </summary>
	public float currentRotation;
	/// <summary>
	/// Degrees turned so far in the current swing. It counts from 0 up to 112 whether the door is
	/// opening or closing.
	/// </summary>
	public float totalRotation;
	public float rotateSpeed;
	public bool openingDoor;
	public bool closingDoor;
	public bool doorIsOpen;
	public AudioSource doorOpenSnd;
	public AudioSource doorCloseSnd;
	public Transform doorOpenSndMesh;
	public Transform doorCloseSndMesh;
	public bool reverseOpen;
	public bool isLocked;
	public bool isHouseDoor;
	public bool isBasementDoor;
	public virtual void  Start ()
	{
		// Both sounds are read from the two mesh transforms, replacing any assigned directly, so
		// both transforms must be set before Start runs.
		doorOpenSnd = doorOpenSndMesh.gameObject.GetComponent<AudioSource>();
		doorCloseSnd = doorCloseSndMesh.gameObject.GetComponent<AudioSource>();
	}
	
	public virtual void  Update ()
	{
		if (openingDoor) {
			if (reverseOpen == false) {
				// The step is rotateSpeed degrees per second times the frame time, capped at what
				// is left. At speed 90 and a 0.02 s frame it is 1.8, but at 111 degrees only 1
				// remains.
				currentRotation = Math.Min(rotateSpeed * Time.deltaTime, 112 - totalRotation);
				totalRotation += currentRotation;
				transform.Rotate(Vector3.down * currentRotation);
				// Each swing counts up to 112 and its last step is cut to what is left, so every
				// swing ends at exactly 112 degrees.
				if (!(totalRotation < 112)) {openingDoor = false;}
			} else {
				currentRotation = Math.Min(rotateSpeed * Time.deltaTime, 112 - totalRotation);
				totalRotation += currentRotation;
				transform.Rotate(Vector3.up * currentRotation);
				if (!(totalRotation < 112)) {openingDoor = false;}
			}
		} else if (closingDoor) {
			// Closing turns the opposite way to opening, and reverseOpen swaps both directions.
			if (reverseOpen == false) {
				currentRotation = Math.Min(rotateSpeed * Time.deltaTime, 112 - totalRotation);
				totalRotation += currentRotation;
				transform.Rotate(Vector3.up * currentRotation);
				// The close sound plays when the swing finishes, while the open sound plays when
				// opening starts.
				if (!(totalRotation < 112)) {closingDoor = false;doorCloseSnd.Play();}
			} else {
				currentRotation = Math.Min(rotateSpeed * Time.deltaTime, 112 - totalRotation);
				totalRotation += currentRotation;
				transform.Rotate(Vector3.down * currentRotation);
				if (!(totalRotation < 112)) {closingDoor = false;doorCloseSnd.Play();}
			}
		}
	}
	
	/// <summary>
	/// A closed door starts opening, an open one starts closing, and a locked door ignores the
	/// call. doorIsOpen flips at once, before the swing ends.
	/// </summary>
	public virtual void  OpenDoor ()
	{
		if (isLocked == false) {
			if (doorIsOpen == false) {
				currentRotation = 0;
				// A swing that is cut short turns back over only the part it has swung.
				if (closingDoor) {totalRotation = 112 - totalRotation;} else {totalRotation = 0;}
				closingDoor = false;
				openingDoor = true;
				doorIsOpen = true;
				doorOpenSnd.Play();
			} else if (doorIsOpen) {
				currentRotation = 0;
				// A door that has opened 30 degrees gets a total of 82, so closing turns back just
				// those 30.
				if (openingDoor) {totalRotation = 112 - totalRotation;} else {totalRotation = 0;}
				openingDoor = false;
				closingDoor = true;
				doorIsOpen = false;
			}
		}
	}
	
	public virtual void Main ()
	{
	}
}
