using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Le joueur que suit la caméra ; velocity et isInPlatformMove sont mis par ce qui le déplace
/// </summary>
public class PlayerManager : MonoBehaviour {

	public Vector2 velocity = Vector2.zero;
	public bool isInPlatformMove = false;

	/// <summary>
	/// Direction de chaque indicateur affiché
	/// </summary>
	public Dictionary<TypePositionIndicator, Vector3> indicatorsDisplayed = new Dictionary<TypePositionIndicator, Vector3> ();

	public Vector2 GetVelocity() {

		return this.velocity;
	}

	public bool IsInPlatformMove() {

		return this.isInPlatformMove;
	}

	/// <summary>
	/// Garde la direction de l'indicateur tant qu'il est affiché, l'enlève sinon
	/// </summary>
	public void CmdPlayerUpdateIndicators(TypePositionIndicator typeIndicator, bool isDisplayed, Vector3 direction) {

		if (isDisplayed)
			this.indicatorsDisplayed [typeIndicator] = direction;
		else
			this.indicatorsDisplayed.Remove (typeIndicator);
	}
}
