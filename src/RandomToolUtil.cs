using System;
using System.Collections.Generic;

/// <summary>
/// Outils de tirage aléatoire
/// </summary>
public static class RandomToolUtil {

	static readonly Random random = new Random ();

	/// <summary>
	/// Retourne un index au hasard parmi les valeurs à true, -1 si aucune ne l'est
	/// </summary>
	public static int CalculateIndexFromListBool(List<bool> values) {

		List<int> indexesTrue = new List<int> ();
		for (int i = 0; i < values.Count; i++) {
			if (values [i])
				indexesTrue.Add (i);
		}

		if (indexesTrue.Count == 0)
			return -1;

		return indexesTrue [random.Next (indexesTrue.Count)];
	}
}
