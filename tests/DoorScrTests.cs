/*
 * Drives a door frame by frame at 60 frames per second and checks its angle, its open flag and the
 * sound lines it prints. Console output is redirected into a StringWriter, so each AudioSource
 * Play line becomes text a test can compare. xUnit builds a fresh instance for each test, so every
 * test starts with a new door and an empty writer.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class DoorScrTests {
	DoorScr door = new GameObject("Door").AddComponent<DoorScr>();
	StringWriter sounds = new StringWriter();

	public DoorScrTests () {
		door.rotateSpeed = 90;
		door.doorOpenSndMesh = new GameObject("DoorOpenSound").AddComponent<AudioSource>().transform;
		door.doorCloseSndMesh = new GameObject("DoorCloseSound").AddComponent<AudioSource>().transform;
		door.Start();
		Time.deltaTime = 1f / 60;
		Console.SetOut(sounds);
	}

	void Frames (int count) {
		for (int i = 0; i < count; i++) door.Update();
	}

	[Fact]
	public void SwingsOpenAndShutWithItsSounds () {
		door.OpenDoor();
		Assert.Equal("sound: DoorOpenSound\n", sounds.ToString());
		Frames(80);
		// Degrees adds 360 to negative angles, so 248 means the default swing ends 112 degrees
		// below zero.
		Assert.Equal(248f, door.transform.eulerAngles.y, 2);

		door.OpenDoor();
		Frames(74);
		Assert.DoesNotContain("DoorCloseSound", sounds.ToString());
		Frames(1);
		// The close sound plays on the 75th frame of the closing swing, not when OpenDoor is
		// called.
		Assert.EndsWith("sound: DoorCloseSound\n", sounds.ToString());
		Frames(5);
		// Comparing the cosine to 1 accepts a shut door reading either 0 or just under 360.
		Assert.Equal(1, Math.Cos(door.transform.eulerAngles.y * Math.PI / 180), 5);
	}

	[Fact]
	public void CalledMidSwingTurnsBack () {
		door.OpenDoor();
		Frames(30);
		door.OpenDoor();
		Frames(80);
		Assert.Equal(1, Math.Cos(door.transform.eulerAngles.y * Math.PI / 180), 5);
		Assert.False(door.doorIsOpen);

		door.OpenDoor();
		Frames(80);
		door.OpenDoor();
		Frames(30);
		door.OpenDoor();
		Frames(80);
		Assert.Equal(248f, door.transform.eulerAngles.y, 2);
		Assert.Equal("sound: DoorOpenSound\nsound: DoorCloseSound\nsound: DoorOpenSound\nsound: DoorOpenSound\n", sounds.ToString());
	}

	[Fact]
	public void ReverseOpenSwingsUp () {
		door.reverseOpen = true;
		door.OpenDoor();
		Frames(80);
		Assert.Equal(112f, door.transform.eulerAngles.y, 2);
	}

	[Fact]
	public void LockedDoorIgnoresTheCall () {
		door.isLocked = true;
		door.OpenDoor();
		Frames(10);
		Assert.False(door.doorIsOpen);
		// An untouched identity rotation gives exactly 0.
		Assert.Equal(0, door.transform.eulerAngles.y);
		Assert.Equal("", sounds.ToString());
	}
}
