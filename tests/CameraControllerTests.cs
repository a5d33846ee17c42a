/*
 * Tests of CameraController in the example's scene: CameraScene builds a 16 x 9 view, a player, a
 * two-layer background and a 40 x 20 room, and Frames plays engine frames in which the player
 * moves and the camera then follows. The tests check following and its limits, the background copy
 * and its parallax, resets, two-player limits, culling masks and layers, the shake, and off-screen
 * indicators. Screen, Time and the room's corners are static, so every CameraScene sets them again
 * before anything reads them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The example's scene: a 16 x 9 view, a player at (6, 5), a two-layer background and a 40 x 20 room,
/// joined as the game does when the room loads.
/// </summary>
class CameraScene {

	public GameObject cameraObject = new GameObject ("Camera");
	public Camera cameraComponent;
	public CameraController controller;
	public PlayerManager player;
	public GameObject prefab = new GameObject ("Background");

	/// <summary>
	/// Passing false loads no background, which the controller reports as an error.
	/// </summary>
	public CameraScene(bool withBackground = true) {
		Screen.width = 1600;
		Screen.height = 900;
		Time.deltaTime = 1f / 60;
		CameraManager.BottomLeftCornerPosition = Vector3.zero;
		CameraManager.TopRightCornerPosition = new Vector3 (40, 20, 0);
		this.cameraComponent = this.cameraObject.AddComponent<Camera> ();
		this.cameraComponent.orthographicSize = 4.5f;
		this.controller = this.cameraObject.AddComponent<CameraController> ();
		this.player = new GameObject ("Player").AddComponent<PlayerManager> ();
		this.player.transform.position = new Vector3 (6, 5, 0);
		this.prefab.AddComponent<ParallaxManager> ().speedLayers = new float[] { 0.2f, 0.6f };
		new GameObject ("Far").transform.SetParent (this.prefab.transform);
		new GameObject ("Near").transform.SetParent (this.prefab.transform);

		this.controller.InitCamera ();
		this.controller.InitCurrentLimits ();
		this.controller.SetCurrentXLimits (new Vector2 (0, 40));
		this.controller.SetCurrentYLimits (0);
		// The calls come in the order the game makes them when a room loads: the camera, its
		// limits, then the player and background.
		this.controller.SetPlayerManager (this.player, withBackground ? this.prefab : null);
	}

	public Vector3 Position { get { return this.cameraObject.transform.position; } }

	/// <summary>
	/// The background copy is the camera's first child, not the prefab.
	/// </summary>
	public Transform Background { get { return this.cameraObject.transform.GetChild (0); } }

	public Vector3 Layer(int index) { return this.Background.GetChild (index).localPosition; }

	/// <summary>
	/// Frames of the engine: the player moves by its velocity, or by platformMove, then the camera follows.
	/// </summary>
	public void Frames(int count, float velocityX, float platformMoveX = 0) {
		for (int i = 0; i < count; i++) {
			// Velocity is set before the controller reads it in the same frame.
			this.player.velocity = new Vector2 (velocityX, 0);
			this.player.transform.position = this.player.transform.position + new Vector3 (velocityX * Time.deltaTime + platformMoveX, 0, 0);
			this.controller.PlaceCameraOnCharacter ();
		}
	}
}

public class CameraControllerTests {

	[Fact]
	public void SetPlayerManagerPutsAnInitialisedCopyOfTheBackgroundUnderTheCamera() {
		CameraScene scene = new CameraScene ();

		Assert.Equal (1, scene.cameraObject.transform.childCount);
		Assert.NotSame (scene.prefab.transform, scene.Background);
		// Its z of 100 puts the copy behind what the camera sees.
		Assert.Equal (100, scene.Background.localPosition.z);
		Assert.Equal (2, scene.Background.childCount);

		// The layers of the copy stay behind the camera's move by their speed.
		float cameraX = scene.Position.x;
		scene.Frames (1, 0);
		float moved = scene.Position.x - cameraX;
		// The layers start at local x 0 and step back by the camera's move times their speed: 0.2
		// and 0.6.
		Assert.Equal (-moved * 0.2f, scene.Layer (0).x, 4);
		Assert.Equal (-moved * 0.6f, scene.Layer (1).x, 4);
		// The prefab's own layer is never moved.
		Assert.Equal (0, scene.prefab.transform.GetChild (0).localPosition.x);
	}

	[Fact]
	public void NullBackgroundIsLoggedAndTheCameraStillPlaced() {
		TextWriter error = Console.Error;
		// The stub's Debug.LogError writes to Console.Error, so the test captures it there and
		// puts the old writer back even if an assertion fails.
		StringWriter captured = new StringWriter ();
		Console.SetError (captured);
		try {
			CameraScene scene = new CameraScene (false);
			Assert.Equal (0, scene.cameraObject.transform.childCount);
			Assert.True (scene.Position.x > 0);
		} finally {
			Console.SetError (error);
		}
		Assert.Contains ("NO BACKGROUND PREFAB LOADED", captured.ToString ());
	}

	[Fact]
	public void LimitsPutTheCameraOnTheFloorAndEaseItOntoTheLeftCorner() {
		CameraScene scene = new CameraScene ();
		// The camera starts at y 5 with the player at (6, 5).
		Assert.Equal (5, scene.Position.y);

		scene.Frames (5, 0);
		// After 5 frames the camera is on its way, and after 35 it has settled at x 4.
		Assert.InRange (scene.Position.x, 0.5f, 3.5f);
		scene.Frames (30, 0);
		Assert.Equal (4, scene.Position.x, 4);
	}

	[Fact]
	public void RunningPlayerIsCaughtUpOneUnitAheadAndNeverPastTheRightCorner() {
		CameraScene scene = new CameraScene ();
		// 180 frames at 6 units a second move the player 18 units, from 6 to 24; the camera ends
		// one unit ahead of it.
		scene.Frames (180, 6);
		Assert.Equal (scene.player.transform.position.x + 1, scene.Position.x, 2);

		// 240 more frames take the player to 48, past the room's right corner at 40, while the
		// camera stops at 35.
		scene.Frames (240, 6);
		Assert.True (scene.player.transform.position.x > 40);
		Assert.Equal (35, scene.Position.x, 4);

		// Running left, one unit ahead means one unit to the player's left.
		scene.Frames (240, -6);
		Assert.Equal (scene.player.transform.position.x - 1, scene.Position.x, 2);
	}

	[Fact]
	public void OnAMovingPlatformTheDirectionComesFromThePlayersMove() {
		CameraScene scene = new CameraScene ();
		// 40 idle frames first let the camera settle.
		scene.Frames (40, 0);
		scene.player.isInPlatformMove = true;

		// The velocity stays 0, yet the player moves 0.1 a frame, and the camera stays one unit
		// ahead of it.
		scene.Frames (180, 0, 0.1f);
		Assert.Equal (scene.player.transform.position.x + 1, scene.Position.x, 2);

		scene.player.isInPlatformMove = false;
		float cameraX = scene.Position.x;
		// Without the flag, the 6 units carried over 60 frames do not move the camera.
		scene.Frames (60, 0, 0.1f);
		Assert.Equal (cameraX, scene.Position.x, 4);
	}

	[Fact]
	public void InitialResetClampsYAndPutsTheLayersBack() {
		CameraScene scene = new CameraScene ();
		scene.Frames (60, 6);
		// The run has moved the near layer, so the reset below has something to undo.
		Assert.NotEqual (0, scene.Layer (1).x);

		scene.controller.ResetCameraPosition (new Vector3 (10, -3, 7), true, false);

		// The asked y of −3 comes back as 4 and z as 0, and both layers return to their starting
		// positions.
		Assert.Equal (new Vector3 (10, 4, 0), scene.Position);
		Assert.Equal (Vector3.zero, scene.Layer (0));
		Assert.Equal (Vector3.zero, scene.Layer (1));
	}

	[Fact]
	public void TwoPlayerCornersMoveIn() {
		CameraScene scene = new CameraScene ();
		scene.controller.SetTwoPlayerProperties ();

		scene.controller.ResetCameraPosition (new Vector3 (50, 5, 0), false, false);
		scene.controller.SetCurrentXLimits (new Vector2 (0, 40));
		scene.Frames (40, 0);
		// In two-player mode the camera reaches 37 at the right and 2 at the left, against 35 and
		// 4 in the single-player tests.
		Assert.Equal (37, scene.Position.x, 4);

		scene.controller.ResetCameraPosition (new Vector3 (-10, 5, 0), false, false);
		scene.controller.SetCurrentXLimits (new Vector2 (0, 40));
		scene.Frames (40, 0);
		Assert.Equal (2, scene.Position.x, 4);
	}

	[Fact]
	public void MaskAndLayersOfTheBackground() {
		CameraScene scene = new CameraScene ();
		// The stub gives this name a user layer from 8 up; the mask uses that layer's bit.
		int bit = 1 << LayerMask.NameToLayer ("UIPlayer2");
		scene.cameraComponent.cullingMask = 1;

		scene.controller.AddMaskToCamera ();
		// Adding ORs the bit into the mask and removing takes it out, leaving bit 0 as it was.
		Assert.Equal (1 | bit, scene.cameraComponent.cullingMask);
		scene.controller.RemoveMaskToCamera ();
		Assert.Equal (1, scene.cameraComponent.cullingMask);

		scene.controller.SetLayerParallaxBackGround ("Water");
		// Water is built-in layer 4; the background and its layers take it, the camera keeps layer
		// 0.
		Assert.Equal (4, scene.Background.gameObject.layer);
		Assert.Equal (4, scene.Background.GetChild (1).gameObject.layer);
		Assert.Equal (0, scene.cameraObject.layer);
	}

	[Fact]
	public void ShakeEndsWithTheCameraBackWhereItStarted() {
		CameraScene scene = new CameraScene ();
		float startX = scene.Position.x;

		// A second shake after the first has ended swings and comes back the same way.
		for (int shake = 0; shake < 2; shake++) {
			scene.controller.EnableShake (true);
			for (int i = 0; i < 10; i++) {
				Assert.False (scene.controller.UpdateShake ());
				// While the shake is on, the camera stays within 0.1 of where it started.
				Assert.InRange (scene.Position.x, startX - 0.101f, startX + 0.101f);
			}
			Assert.NotEqual (startX, scene.Position.x);
			scene.controller.EnableShake (false);

			int frames = 0;
			while (!scene.controller.UpdateShake ())
				Assert.True (++frames < 100);
			Assert.Equal (startX, scene.Position.x, 4);
		}
	}

	[Fact]
	public void DisabledParallaxStaysAndCopyValueTakesTheOtherLayers() {
		CameraScene scene = new CameraScene ();
		scene.controller.EnableBackgroundParallax (false);
		scene.Frames (60, 6);
		// Disabling the parallax deactivates the background copy, and its layers stay at 0 while
		// the camera moves.
		Assert.False (scene.Background.gameObject.activeSelf);
		Assert.Equal (Vector3.zero, scene.Layer (1));

		CameraScene other = new CameraScene ();
		other.Frames (60, 6);
		// The layers take the other scene's positions index by index.
		scene.controller.CopyValue (other.controller);
		Assert.Equal (other.Layer (0), scene.Layer (0));
		Assert.Equal (other.Layer (1), scene.Layer (1));
	}

	[Fact]
	public void IndicatorShowsTheWayToAnObjectOutsideTheView() {
		CameraScene scene = new CameraScene ();
		GameObject other = new GameObject ("Other");
		other.transform.position = scene.Position + new Vector3 (30, 40, 0);
		Dictionary<TypePositionIndicator, GameObject> indicators = new Dictionary<TypePositionIndicator, GameObject> { { TypePositionIndicator.OtherPlayer, other } };

		scene.controller.OnUIIndicatorUpdate (indicators);
		Vector3 direction = scene.player.indicatorsDisplayed [TypePositionIndicator.OtherPlayer];
		// The offset (30, 40) is 50 long, so the direction is 30 / 50 and 40 / 50.
		Assert.Equal (0.6f, direction.x, 4);
		Assert.Equal (0.8f, direction.y, 4);

		other.transform.position = scene.Position + new Vector3 (1, 0, 0);
		scene.controller.OnUIIndicatorUpdate (indicators);
		// An object inside the view removes the indicator.
		Assert.Empty (scene.player.indicatorsDisplayed);

		// The view is 16 x 9 around the camera; the margins widen it on each side.
		other.transform.position = scene.Position + new Vector3 (-8.5f, 4.8f, 0);
		Assert.False (scene.controller.IsGameObjectInCamera (other));
		Assert.False (scene.controller.IsGameObjectInCamera (other, 1));
		Assert.True (scene.controller.IsGameObjectInCamera (other, 1, 1));
	}
}
