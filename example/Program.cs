// Plays the engine's part for one room, as a game using these scripts would set them going, and prints what they do.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// Format strings such as {2,8:F2} follow the current culture, so setting it to invariant makes
// them print a dot as the decimal mark on any machine.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

// The scene
Screen.width = 1600;
// With orthographicSize 4.5 the stub camera sees 4.5 above and below its centre, and 4.5 × 1600 /
// 900 = 8 to each side: a 16 x 9 view.
Screen.height = 900;

GameObject cameraObject = new GameObject ("Main Camera");
cameraObject.AddComponent<Camera> ().orthographicSize = 4.5f;
// The controller sits on the same GameObject as the Camera it drives.
CameraController cameraController = cameraObject.AddComponent<CameraController> ();

GameObject playerObject = new GameObject ("Player");
PlayerManager player = playerObject.AddComponent<PlayerManager> ();
playerObject.transform.position = new Vector3 (6, 5, 0);

GameObject prefabBackground = new GameObject ("Background");
// Speeds go by child order: Layer far, added first, takes 0.2 and Layer near takes 0.6.
prefabBackground.AddComponent<ParallaxManager> ().speedLayers = new float[] { 0.2f, 0.6f };
new GameObject ("Layer far").transform.SetParent (prefabBackground.transform);
new GameObject ("Layer near").transform.SetParent (prefabBackground.transform);

CameraManager.BottomLeftCornerPosition = new Vector3 (0, 0, 0);
// The room runs from (0, 0) to (40, 20); it is set before the calls below, as loading a room would
// set it.
CameraManager.TopRightCornerPosition = new Vector3 (40, 20, 0);

// The room loads
cameraController.InitCamera ();
cameraController.InitCurrentLimits ();
cameraController.SetCurrentXLimits (new Vector2 (0, 40));
cameraController.SetCurrentYLimits (0);
// SetPlayerManager hangs a copy of prefabBackground under the camera as its first child, so the
// loop reads the copy's first layer, while the prefab's own layers stay put.
cameraController.SetPlayerManager (player, prefabBackground);

// Frames: the player runs right for 3 s, then left for 2 s
Transform firstLayer = cameraObject.transform.GetChild (0).GetChild (0);
Console.WriteLine ("time  player.x  camera.x  camera.y  layer0.x");
// 300 frames of 1/60 s make 5 s: in frames 1 to 180 the player runs at 6 units a second, 0.1 a
// frame, from x 6 to 24, then runs back to 12.
for (int frame = 1; frame <= 300; frame++) {
	// Set each frame, as the engine would, before anything reads it.
	Time.deltaTime = 1f / 60;
	player.velocity = new Vector2 (frame <= 180 ? 6 : -6, 0);
	// The player moves first and the camera follows in the next call; the cast gives the velocity
	// a z of 0.
	playerObject.transform.position = playerObject.transform.position + (Vector3)player.velocity * Time.deltaTime;
	cameraController.PlaceCameraOnCharacter ();

	// Every 30 frames gives one row per half second: ten rows.
	if (frame % 30 == 0) {
		Vector3 cameraPosition = cameraObject.transform.position;
		Console.WriteLine ("{0,4:F1}  {1,8:F2}  {2,8:F2}  {3,8:F2}  {4,8:F2}", frame / 60f, playerObject.transform.position.x, cameraPosition.x, cameraPosition.y, firstLayer.localPosition.x);
	}
}

// An off-screen indicator
GameObject otherPlayer = new GameObject ("Other player");
// At x 100 it lies past the room's right corner and outside the view.
otherPlayer.transform.position = new Vector3 (100, 5, 0);
// The result lands in player.indicatorsDisplayed; an object inside the view would leave no entry
// there.
cameraController.OnUIIndicatorUpdate (new Dictionary<TypePositionIndicator, GameObject> { { TypePositionIndicator.OtherPlayer, otherPlayer } });
foreach (KeyValuePair<TypePositionIndicator, Vector3> indicator in player.indicatorsDisplayed)
	Console.WriteLine ("indicator " + indicator.Key + " direction " + indicator.Value);

// A shake
Console.WriteLine ("camera x before shake " + cameraObject.transform.position.x.ToString ("F2"));
// Ten frames with the shake on swing the camera a little about where it was.
cameraController.EnableShake (true);
for (int frame = 0; frame < 10; frame++)
	cameraController.UpdateShake ();
cameraController.EnableShake (false);
// Once the shake is off, UpdateShake brings the camera back and returns true when it has arrived,
// so the x printed next matches the one before.
while (!cameraController.UpdateShake ()) {
}
Console.WriteLine ("camera x after shake " + cameraObject.transform.position.x.ToString ("F2"));

// The editor draws the gizmos
cameraObject.SendMessage ("OnDrawGizmos");

// The generator's side
Block block = new Block (0, 0, 0, false, 3, false, false);
foreach (RuleObject type in new[] { RuleObject.PlatformSolid, RuleObject.EnemySol, RuleObject.Loot }) {
	IntPosition place = block.GetRandomPlace (type);
	// The chosen square's key is turned back into its index and marked taken for this type; with
	// block index 0, key x_y is index y × 8 + x.
	block.ForcePlaceNotValid (type, block.GetIndexPlace (IntPosition.GetKeyFromPosition (place.x, place.y)));
	Console.WriteLine (type + " placed at " + place.x + ", " + place.y);
}

CanGenVar canGen = new CanGenVar { SideCenterLeft = true, SideCenterRight = true, VerticalSideTop = true, VerticalSideBottom = true };
// The flags are printed after the check so its effect on them shows.
canGen.ValidateCanGenDependency ();
Console.WriteLine ("SideCenter off: SideCenterLeft " + canGen.SideCenterLeft + ", SideCenterRight " + canGen.SideCenterRight + ", VerticalSideTop " + canGen.VerticalSideTop + ", VerticalSideBottom " + canGen.VerticalSideBottom);
