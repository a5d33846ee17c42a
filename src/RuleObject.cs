/// <summary>
/// Types d'objets que le générateur place dans les cases d'un Block
/// </summary>
public enum RuleObject {
	EnemySol,
	EnemyAir,
	PlatformSolid,
	PlatformOneWay,
	PlatformMove,
	Loot
}
