/*
 * Holds only the pause flag, which the example's pause and resume words set.
 */
using UnityEngine;

[System.Serializable]
public class FpsCameraScr : MonoBehaviour {
	public bool gamePaused;
}
