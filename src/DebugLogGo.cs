/// <summary>
/// Catégories d'affichage de debug
/// </summary>
public enum DebugLogGo {
	Block
}
