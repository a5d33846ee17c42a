using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Le fond du prefab de background : chaque enfant direct est une couche de parallax
/// </summary>
public class ParallaxManager : MonoBehaviour {

	/// <summary>
	/// Partie du viewport dans laquelle un objet compte comme vu
	/// </summary>
	public Vector3 bottomLeftVector = Vector3.zero;
	public Vector3 topRightVector = new Vector3 (1, 1, 0);

	/// <summary>
	/// Par couche, la part du déplacement de la caméra dont la couche reste en arrière :
	/// 0 suit la caméra (le ciel lointain), 1 reste fixe dans le monde
	/// </summary>
	public float[] speedLayers = new float[0];

	List<Transform> layers = new List<Transform> ();
	List<Vector3> initialPositions = new List<Vector3> ();
	bool isBackGroundEnabled = true;

	/// <summary>
	/// Relève les couches et leurs positions locales de départ
	/// </summary>
	public void Initialize(Camera cameraComponent) {

		this.layers = new List<Transform> ();
		this.initialPositions = new List<Vector3> ();
		for (int i = 0; i < this.transform.childCount; i++) {
			Transform layer = this.transform.GetChild (i);
			this.layers.Add (layer);
			this.initialPositions.Add (layer.localPosition);
		}
	}

	public void UpdateBackGrounds(Vector3 camDifference) {

		if (!this.isBackGroundEnabled)
			return;

		for (int i = 0; i < this.layers.Count; i++) {
			this.layers [i].localPosition = this.layers [i].localPosition - camDifference * this.speedLayers [i];
		}
	}

	public void EnableBackGround(bool enable) {

		this.isBackGroundEnabled = enable;
	}

	public void ResetToInitial() {

		for (int i = 0; i < this.layers.Count; i++) {
			this.layers [i].localPosition = this.initialPositions [i];
		}
	}

	/// <summary>
	/// Quand la caméra est remise sur le sol de la salle, les couches reprennent leur hauteur de départ
	/// </summary>
	public void ResetInGame(bool enableLocked) {

		if (!enableLocked)
			return;

		for (int i = 0; i < this.layers.Count; i++) {
			Vector3 position = this.layers [i].localPosition;
			position.y = this.initialPositions [i].y;
			this.layers [i].localPosition = position;
		}
	}

	/// <summary>
	/// Donne à chaque couche la position locale de la couche de même index de l'autre
	/// </summary>
	public void CopyValue(ParallaxManager other) {

		for (int i = 0; i < this.layers.Count; i++) {
			this.layers [i].localPosition = other.layers [i].localPosition;
		}
	}
}
