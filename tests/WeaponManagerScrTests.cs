/*
 * Presses T to cycle through three guns. Each switch should hide the old gun, detach it and return
 * it to initPos. The new gun should be shown, parented to the camera, and placed at the manager's
 * position with the camera's turn.
 */
using UnityEngine;
using Xunit;

public class WeaponManagerScrTests {
	[Fact]
	public void KeyTCyclesTheGuns () {
		Transform camera = new GameObject("FpsCamera").transform;
		camera.Rotate(new Vector3(10, 30, 0));
		WeaponManagerScr manager = new GameObject("WeaponManager").AddComponent<WeaponManagerScr>();
		manager.transform.position = new Vector3(1, 2, 3);
		manager.transform.parent = camera;
		manager.fpsCamera = camera;
		GameObject[] guns = { new GameObject("Gun01"), new GameObject("Gun02"), new GameObject("Gun03") };
		guns[1].SetActive(false);
		guns[2].SetActive(false);
		manager.gun01 = guns[0];
		manager.gun02 = guns[1];
		manager.gun03 = guns[2];
		manager.Start();

		// Pressing "r" leaves the current gun at 1.
		Input.keysDown.Add("r");
		manager.Update();
		Assert.Equal(1, manager.currentGun);
		Input.keysDown.Clear();
		Input.keysDown.Add("t");
		for (int i = 1; i <= 3; i++) {
			// i % 3 wraps the third press from Gun03 back to Gun01, so the expected currentGun is
			// 1 again.
			GameObject old = guns[i - 1], next = guns[i % 3];
			manager.Update();
			Assert.Equal(i % 3 + 1, manager.currentGun);
			Assert.False(old.activeSelf);
			Assert.Null(old.transform.parent);
			Assert.Equal(manager.initPos, old.transform.position);
			Assert.True(next.activeSelf);
			Assert.Same(camera, next.transform.parent);
			Assert.Equal(manager.transform.position, next.transform.position);
			// Euler applies y after x, so the camera's (10, 30, 0) turn reads back as y = 30 and x
			// = 10.
			Assert.Equal(30, next.transform.eulerAngles.y, 3);
			Assert.Equal(10, next.transform.eulerAngles.x, 3);
		}
		// keysDown is static, so it is cleared to keep the key from leaking into other tests.
		Input.keysDown.Clear();
	}
}
