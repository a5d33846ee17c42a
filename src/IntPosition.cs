/// <summary>
/// Position d'une case dans la grille du level, identifiée par la key "x_y"
/// </summary>
public class IntPosition {

	public int x;
	public int y;

	public static IntPosition GetIntPositionFromPosition(int x, int y) {

		IntPosition position = new IntPosition ();
		position.x = x;
		position.y = y;
		return position;
	}

	public static string GetKeyFromPosition(int x, int y) {

		return x + "_" + y;
	}

	public static IntPosition GetIntPositionFromKey(string key) {

		string[] parts = key.Split ('_');
		return GetIntPositionFromPosition (int.Parse (parts [0]), int.Parse (parts [1]));
	}
}
