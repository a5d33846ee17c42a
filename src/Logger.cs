using UnityEngine;

/// <summary>
/// Affichage de debug du générateur
/// </summary>
public static class Logger {

	/// <summary>
	/// Pose sous le floor, à la position de la case, un carré coloré qui porte le message
	/// </summary>
	public static void DisplayDebugColorSquare(DebugLogGo debugGoCat, Floor floor, IntPosition position, Color color, int width, int height, string message, float textSize) {

		GameObject square = new GameObject (debugGoCat + " " + message);
		square.transform.SetParent (floor.transform);
		square.transform.localPosition = new Vector3 (position.x, position.y, 0);
		square.transform.localScale = new Vector3 (width, height, 1);

		TextMesh textMesh = square.AddComponent<TextMesh> ();
		textMesh.text = message;
		textMesh.color = color;
		textMesh.characterSize = textSize;
	}
}
