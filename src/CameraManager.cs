using UnityEngine;

/// <summary>
/// Les coins de la salle courante, mis par qui charge la salle
/// </summary>
public static class CameraManager {

	public static Vector3 BottomLeftCornerPosition = Vector3.zero;
	public static Vector3 TopRightCornerPosition = Vector3.zero;
}
