using UnityEngine;

/// <summary>
/// Un étage du level ; ses carrés de debug sont posés sous son transform
/// </summary>
public class Floor : MonoBehaviour {
}
