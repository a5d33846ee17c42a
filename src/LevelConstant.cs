/// <summary>
/// Constantes de génération du level
/// </summary>
public static class LevelConstant {

	/// <summary>
	/// Nombre de cases d'un bloc en largeur
	/// </summary>
	public const int LEVEL_NBR_SQUARE_BY_BLOC_HORIZONTAL = 8;
}
