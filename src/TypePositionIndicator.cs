/// <summary>
/// Ce que pointe un indicateur hors de l'écran
/// </summary>
public enum TypePositionIndicator {
	OtherPlayer
}
