/*
 * Cycles the player between three gun objects when the T key is pressed, in the order 1 to 2 to 3
 * and back to 1. The current gun is hidden, unparented and parked at initPos with no rotation. The
 * next gun is placed at this object's position, turned to the camera's rotation, parented to this
 * object's parent and shown. currentGun records which gun is shown; any value other than 1 to 3
 * makes the key do nothing.
 */
using UnityEngine;

[System.Serializable]
public class WeaponManagerScr : MonoBehaviour {
	public GameObject gun01; 
	public GameObject gun02; 
	public GameObject gun03; 
	public Transform fpsCamera; 
	public int currentGun = 1; 
	/// <summary>
	/// World position where guns that are not in use are parked.
	/// </summary>
	public Vector3 initPos = new Vector3(0.75F, -5F, 0); 

	public virtual void Start () {
		// Only gun01 is shown at start, which matches the initial currentGun of 1; gun02 and gun03
		// are not hidden here.
		gun01.transform.position = this.transform.position;
		gun01.transform.parent = this.transform.parent;
		gun01.SetActive(true);
	}

	public virtual void Update () {
		if (Input.GetKeyDown("t")) { // Change Weapon
			if (currentGun == 1) { // Change to gun02
				gun01.SetActive(false);
				gun01.transform.parent = null;
				gun01.transform.position = initPos; 	
				gun01.transform.rotation = Quaternion.identity;

				// Position and rotation are set before reparenting, and assigning parent keeps the
				// world pose, so the gun stays where it was placed.
				gun02.transform.position = this.transform.position;
				gun02.transform.rotation = Quaternion.Euler(fpsCamera.eulerAngles);
				gun02.transform.parent = this.transform.parent;
				gun02.SetActive(true);
				currentGun = 2;
			} else if (currentGun == 2) { // Change to gun03
				gun02.SetActive(false);
				gun02.transform.parent = null;
				gun02.transform.position = initPos; 	
				gun02.transform.rotation = Quaternion.identity;

				gun03.transform.position = this.transform.position;
				gun03.transform.rotation = Quaternion.Euler(fpsCamera.eulerAngles);
				gun03.transform.parent = this.transform.parent;
				gun03.SetActive(true);
				currentGun = 3;
			} else if (currentGun == 3) { // Change to gun01
				gun03.SetActive(false);
				gun03.transform.parent = null;
				gun03.transform.position = initPos; 	
				gun03.transform.rotation = Quaternion.identity;

				gun01.transform.position = this.transform.position;
				gun01.transform.rotation = Quaternion.Euler(fpsCamera.eulerAngles);
				gun01.transform.parent = this.transform.parent;
				gun01.SetActive(true);
				currentGun = 1;
			}
		}
	}
}
