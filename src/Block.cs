using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A grid block of squares that tracks, per object type, which squares can still take that object.
/// Place index i maps to column i % width and row i / width, so every per-type list and placesKey
/// share the same index.
/// </summary>
public class Block : AbstractBlock {

	public const int MAX_HEIGHT_BLOCK = 3;

	/// index X dans la map des blocks
	public int indexXBloc;
	/// index Y dans la map des blocks
	public int indexYBloc;
	public int indexYSuperBLocks;

	/// Premier case du bloc en X
	public int floorBlockIndexX;
	/// Premier case du bloc en Y
	public int floorBlockIndexY;
	public IntPosition positionFloorB;

	// On défini la taille du bloc
	public int height;
	public int width;

	/// <summary>
	/// Liste d'état des cases qui peuvent acceuillir les différents types d'objets
	/// </summary>
	/// <value>The plateform positions.</value>
	List<string> placesKey = new List<string>();

	/// <summary>
	/// Dictionary des empiacement des object
	/// Le dictionary indique les lignes de cases
	/// </summary>
	Dictionary<RuleObject, List<bool>> dicoPlaces = new Dictionary<RuleObject, List<bool>>();

	/// <summary>
	/// Indique si le Block est le dernier à gauche
	/// </summary>
	bool isLastLeftBlocks;

	/// <summary>
	/// Indique si le Block est le dernier à droite
	/// </summary>
	bool isLastRightBlocks;

	/// <summary>
	/// Indique si le Block est le dernier du haut
	/// </summary>
	bool isLastTopBlocks;

	/// <summary>
	/// Multiplicateur de poids des ennemies dans le block
	/// </summary>
	public float MULT_WEIGHT = 1f;

    public Block(int indexX, int indexY, int indexYSuperBLocks, bool isLocked, int height, bool isLastLeftBlocks, bool isLastRightBlocks,bool isLastTopBlocks = false, float multWeight = 1) {

		this.indexXBloc = indexX;
		this.indexYBloc = indexY;

		this.floorBlockIndexX = this.indexXBloc * LevelConstant.LEVEL_NBR_SQUARE_BY_BLOC_HORIZONTAL;
		// Vertical offset is MAX_HEIGHT_BLOCK rows per block plus MAX_HEIGHT_BLOCK * 2 rows per super
		// block; e.g. indexY 1 in super block 2 starts at row 3 + 12 = 15.
		this.floorBlockIndexY = this.indexYBloc * MAX_HEIGHT_BLOCK + indexYSuperBLocks * MAX_HEIGHT_BLOCK * 2;
		this.positionFloorB = IntPosition.GetIntPositionFromPosition (this.floorBlockIndexX, this.floorBlockIndexY);
		this.indexYSuperBLocks = indexYSuperBLocks;

		// On défini la taille du bloc
		this.width = LevelConstant.LEVEL_NBR_SQUARE_BY_BLOC_HORIZONTAL;
		this.height = height;

		this.MULT_WEIGHT = multWeight;

		this.isLastLeftBlocks = isLastLeftBlocks;
		this.isLastRightBlocks = isLastRightBlocks;
		this.isLastTopBlocks = isLastTopBlocks;

		// Must run before either init path, since both rely on the data it sets up before filling
		// places.
		this.InitializeData ();	

		if(!isLocked)
			InitUnlockedProperties ();
		else
			InitAsLock ();
	}

	public static float CURRENT_DIFF_MIN = 1f;

	/// <summary>
	/// Init du Block en Lock
	/// </summary>
	void InitAsLock() {

		// nbrPlace is computed but not read afterwards.
		int nbrPlace = this.height * this.width;
		if (this.isLastLeftBlocks || this.isLastRightBlocks)
			nbrPlace -= MAX_HEIGHT_BLOCK;

		int i = 0;
		for (int j = 0; j < this.height; j++) {

			for (int k = 0; k < this.width; k++) { 
				// A locked block only records keys and adds no per-type lists, so lookups on it
				// fall through to the empty-case returns.
				placesKey.Add (this.GetPlacesKeyPos (i));
				i++;
			}
		}
	}

	/// <summary>
	/// Init les propriétées du Block en Unlock
	/// </summary>
	void InitUnlockedProperties() {

		int nbrPlace = this.height * this.width;
		if (this.isLastLeftBlocks || this.isLastRightBlocks)
			nbrPlace -= MAX_HEIGHT_BLOCK;

		int i = 0;
		if (!this.isLastTopBlocks) {
			for (int j = 0; j < this.height; j++) {
				this.SetLinePlace (ref i, true, true);
			}
		} else {
			for (int j = 0; j < this.height; j++) {
				
				// On the top block the last row is closed to enemies and platforms, while loot
				// stays allowed there.
				bool enemyPlaceValidity = !(j == (this.height - 1));

				// On autorise pas les platformes partout sur la première ligane
				bool platformPlaceValidity = enemyPlaceValidity;
				this.SetLinePlace (ref i, enemyPlaceValidity, platformPlaceValidity);
			}
		}
		
		// The allowed counts are seeded from the true entries just built, so they start equal to
		// the free squares per type.
		this.SetNbrPlaceAllow (RuleObject.EnemySol, this.dicoPlaces [RuleObject.EnemySol].FindAll (p => p).Count, true);
		this.SetNbrPlaceAllow (RuleObject.EnemyAir, this.dicoPlaces [RuleObject.EnemyAir].FindAll (p => p).Count, true);
		this.SetNbrPlaceAllow (RuleObject.PlatformSolid, this.dicoPlaces [RuleObject.PlatformSolid].FindAll (p => p).Count, true);
		this.SetNbrPlaceAllow (RuleObject.PlatformOneWay, this.dicoPlaces [RuleObject.PlatformOneWay].FindAll (p => p).Count, true);
		this.SetNbrPlaceAllow (RuleObject.PlatformMove, this.dicoPlaces [RuleObject.PlatformMove].FindAll (p => p).Count, true);
		this.SetNbrPlaceAllow (RuleObject.Loot, this.dicoPlaces [RuleObject.Loot].FindAll (p => p).Count, true);

		// Every type starts with the same weight, taken from the static CURRENT_DIFF_MIN as it
		// stands when the block is built.
		this.SetWeightBlock (RuleObject.EnemySol, CURRENT_DIFF_MIN);
		this.SetWeightBlock (RuleObject.EnemyAir, CURRENT_DIFF_MIN);
		this.SetWeightBlock (RuleObject.PlatformSolid, CURRENT_DIFF_MIN);
		this.SetWeightBlock (RuleObject.PlatformOneWay, CURRENT_DIFF_MIN);
		this.SetWeightBlock (RuleObject.PlatformMove, CURRENT_DIFF_MIN);
		this.SetWeightBlock (RuleObject.Loot, CURRENT_DIFF_MIN);
	}

	/// <summary>
	/// Set une place comme valide pour le chargement de plateform ...
	/// </summary>
	/// <param name="indexPosBlock">Index place.</param>
	public void SetPlaceValid(RuleObject ruleObject, int indexPosBlock) {
		// An index beyond the list is silently ignored. Calling this on an already valid square
		// still adds weight and increments the count, so repeated calls inflate both.
		if (this.dicoPlaces.ContainsKey (ruleObject) && this.dicoPlaces [ruleObject].Count > indexPosBlock) {
			this.dicoPlaces [ruleObject][indexPosBlock] = true;
			this.AddWeight(ruleObject, 1f);
			this.dicoLocked[ruleObject] = false;
			this.dicoNbrPlaceAllow [ruleObject]++;
		}
	}
		
	/// <summary>
	/// Ajoute les positions disponibles ou pas
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="lineEnemyValue">If set to <c>true</c> line enemy value.</param>
	/// <param name="linePlatformValue">If set to <c>true</c> line platform value.</param>
	void SetLinePlace(ref int index, bool lineEnemyValue = true, bool linePlatformValue = true) {

		for (int i = 0; i < this.width; i++) { 
			
			// Edge columns of the outermost left or right block are closed to every type, loot
			// included.
			if ((this.isLastLeftBlocks && i == 0) || (this.isLastRightBlocks && i == this.width - 1)) {
				this.AddPlace (RuleObject.EnemySol, false);
				this.AddPlace (RuleObject.EnemyAir, false);
				this.AddPlace (RuleObject.PlatformSolid, false);
				this.AddPlace (RuleObject.PlatformOneWay, false);
				this.AddPlace (RuleObject.PlatformMove, false);
				this.AddPlace (RuleObject.Loot, false);
			} else {
				this.AddPlace (RuleObject.EnemySol, lineEnemyValue);
				this.AddPlace (RuleObject.EnemyAir, lineEnemyValue);
				this.AddPlace (RuleObject.PlatformSolid, linePlatformValue);
				this.AddPlace (RuleObject.PlatformOneWay, linePlatformValue);
				this.AddPlace (RuleObject.PlatformMove, linePlatformValue);
				this.AddPlace (RuleObject.Loot, true);
			}
			// Keys are appended in the same order as the flags, keeping index i aligned across all
			// lists.
			this.placesKey.Add (this.GetPlacesKeyPos (index));
			index++;
		}
	}

	/// <summary>
	/// Ajoute les places de la ligne courante
	/// </summary>
	/// <param name="value">If set to <c>true</c> value.</param>
	void AddPlace(RuleObject ruleObject, bool value) {
		
		if (!this.dicoPlaces.ContainsKey (ruleObject))
			this.dicoPlaces.Add (ruleObject, new List<bool> ());
		
		this.dicoPlaces [ruleObject].Add(value);
	}

	/// <summary>
	/// Genère la key pour identifier une nouvelle platforme dans le bloc;
	/// </summary>
	/// <returns>The platform key pos.</returns>
	public string GetPlacesKeyPos(int indexPlace) {

		int x = (this.indexXBloc * LevelConstant.LEVEL_NBR_SQUARE_BY_BLOC_HORIZONTAL) + (indexPlace % this.width);
		// Must stay in step with the floorBlockIndexY formula in the constructor, or keys would
		// not match the squares they index.
		int y = (this.indexYBloc * MAX_HEIGHT_BLOCK) + (this.indexYSuperBLocks * MAX_HEIGHT_BLOCK * 2) + (indexPlace / this.width);
		return IntPosition.GetKeyFromPosition (x, y);
	}

	/// <summary>
	/// Retourne l'index place à partir de la key
	/// </summary>
	/// <returns>The place by key.</returns>
	/// <param name="key">Key.</param>
	public int GetIndexPlace(string key) {

		// Linear search; returns -1 for a key outside this block.
		if (this.placesKey.Contains (key))
			return this.placesKey.IndexOf (key);
		
		return -1;
	}

	public bool IsValidPlace(RuleObject ruleObject, int indexPlace) {

		if (this.dicoPlaces.ContainsKey (ruleObject)) {
			if (indexPlace < this.dicoPlaces [ruleObject].Count)
				return this.dicoPlaces [ruleObject] [indexPlace];
		}
		
		return false;
	}

	/// <summary>
	/// Retourne le nombre d'emplacement total pour un type d'objet
	/// </summary>
	/// <returns>The nbr total place.</returns>
	/// <param name="ruleObject">Type d'objet.</param>
	public int GetNbrTotalPlace(RuleObject ruleObject) {

		if (this.dicoPlaces.ContainsKey (ruleObject))
			return this.dicoPlaces [ruleObject].Count;
		
		return 0;
	}

	int GetNbrPlacesAvailable(RuleObject ruleObject) {
		// dicoLocked is indexed before the ContainsKey test, so the type must already be present
		// there.
		if (!this.dicoLocked[ruleObject] && this.dicoPlaces.ContainsKey (ruleObject)) {
			return this.dicoPlaces [ruleObject].FindAll(isAvailable => isAvailable).Count;
		}

		return 0;
	}

	int GetNbrPlacesAvailableSkipLock(RuleObject ruleObject) {
		if (this.dicoPlaces.ContainsKey (ruleObject)) {
			return this.dicoPlaces [ruleObject].FindAll(isAvailable => isAvailable).Count;
		}

		return 0;
	}

	public IntPosition GetRandomPlace(RuleObject ruleObject) {

		IntPosition ret = null;

		// A count of zero or less marks the type locked and returns null. The random index can
		// still be -1 if the count drifted from the real true flags, which also locks the type.
		if (this.dicoNbrPlaceAllow[ruleObject] > 0) {

			// On récupère un id random de la liste des places qui est actif
			int indexChoosenPlace = RandomToolUtil.CalculateIndexFromListBool (this.dicoPlaces [ruleObject]);
			if (indexChoosenPlace != -1)
				ret = IntPosition.GetIntPositionFromKey(this.placesKey [indexChoosenPlace]);
			else {
				this.dicoLocked [ruleObject] = true;
				Debug.LogError ("ChooseBlockPlace " + ruleObject.ToString() + " PLUS DE PLACES !");
			}
		} else {
			
			this.dicoLocked [ruleObject] = true;
		}
		
		return ret;
	}

	public bool ForcePlaceNotValid(RuleObject ruleObject, int indexChoosenPlace, params RuleObject[] ruleObjectsOther) {

		// indexChoosenPlace is not range checked; an index past the list end throws.
		if (this.dicoPlaces.ContainsKey (ruleObject) && this.dicoPlaces [ruleObject] [indexChoosenPlace]) {

			// On met à jour le nbr total de possiblité
			this.UpdatePlace(indexChoosenPlace, -1, ruleObject);
			// With no extra types, the fixed conflict table in UpdateOtherPlace decides which
			// other types lose this square; otherwise only the given types do, excluding
			// ruleObject itself.
			if (ruleObjectsOther.Length == 0)
				this.UpdateOtherPlace (ruleObject, indexChoosenPlace, -1);
			else
				this.UpdatePlace (ruleObject, indexChoosenPlace, -1, ruleObjectsOther);

			return true;
		}

		return false;
	}

	public void LockLineSquare(int lineSquareToLock, RuleObject typeObject) {
		
		// Rows at or beyond height are ignored. Passing typeObject as the only other type means
		// only that type is cleared.
		if (lineSquareToLock < this.height) {

			int nbSquareX = lineSquareToLock * this.width;
			for (int i = nbSquareX; i < nbSquareX + this.width; i++) {
				this.ForcePlaceNotValid (typeObject, i, typeObject);
			}
		}
	}

	/// <summary>
	/// The flag v is not used; every square of the block is cleared for typeObject.
	/// </summary>
	public void SetLockPlaces(RuleObject typeObject, bool v) {
		
		for (int i = 0; i < this.height; i++) {
			for (int j = 0; j < this.width; j++) {
				this.ForcePlaceNotValid (typeObject, i * this.width + j, typeObject);
			}
		}
	}

	/// <summary>
	/// Mets à jour les autres nbr de places qui corrspondent à d'autre objets
	/// </summary>
	void UpdateOtherPlace(RuleObject ruleObject, int indexPlace, int addValue) {

		// Conflicts are not symmetric. Loot clears solid platforms, but a solid platform clears
		// loot, enemies and the other platform kinds. One-way and moving platforms clear each
		// other.
		switch (ruleObject) {

		case RuleObject.Loot:
			this.UpdatePlace (indexPlace, addValue, RuleObject.PlatformSolid);
			break;

		case RuleObject.EnemySol:
			this.UpdatePlace (indexPlace, addValue, RuleObject.PlatformSolid);
			this.UpdatePlace (indexPlace, addValue, RuleObject.EnemyAir);
			break;

		case RuleObject.EnemyAir:
			this.UpdatePlace (indexPlace, addValue, RuleObject.PlatformSolid);
			this.UpdatePlace (indexPlace, addValue, RuleObject.EnemySol);
			break;

		case RuleObject.PlatformOneWay:
			this.UpdatePlace (indexPlace, addValue, RuleObject.PlatformMove);
			this.UpdatePlace (indexPlace, addValue, RuleObject.PlatformSolid);
			break;

		case RuleObject.PlatformMove:
			this.UpdatePlace (indexPlace, addValue, RuleObject.PlatformOneWay);
			this.UpdatePlace (indexPlace, addValue, RuleObject.PlatformSolid);
			break;

		case RuleObject.PlatformSolid:
			this.UpdatePlace (indexPlace, addValue, RuleObject.EnemySol);
			this.UpdatePlace (indexPlace, addValue, RuleObject.EnemyAir);
			this.UpdatePlace (indexPlace, addValue, RuleObject.PlatformOneWay);
			this.UpdatePlace (indexPlace, addValue, RuleObject.PlatformMove);
			this.UpdatePlace (indexPlace, addValue, RuleObject.Loot);
			break;
		}
	}

	/// <summary>
	/// Mets à jour les plateformes sauf celle actuelle
	/// </summary>
	void UpdatePlace(RuleObject originRuleObject, int indexPlace, int addValue, params RuleObject[] ruleTypes) {
		
		foreach (RuleObject type in ruleTypes) {
			if(type != originRuleObject)
				this.UpdatePlace (indexPlace, addValue, type);
		}
	}

	/// <summary>
	/// Mets à jour la place d'une plateforme
	/// </summary>
	void UpdatePlace(int indexPlace, int addValue, RuleObject ruleObject) {

		// Only a square still true is counted down, so clearing the same square twice changes the
		// count once.
		if (this.dicoPlaces [ruleObject] [indexPlace]) {
			this.UpdateNbrPlaceAllow(ruleObject, addValue);
			this.dicoPlaces [ruleObject] [indexPlace] = false;
			this.UpdateLock (ruleObject);
		}
	}

	public int GetNbrPlaceAtTrue(RuleObject ruleObject) {

		if (this.dicoPlaces.ContainsKey (ruleObject))
			return this.dicoPlaces [ruleObject].FindAll(p => p).Count;
		
		return 0;
	}

	public void DebugDisplay(DebugLogGo debugGoCat, RuleObject ruleObject, Floor floor, Color colorDebug) {

		// A locked type is drawn fully black whatever colour is passed in.
		colorDebug = this.IsLock(ruleObject) ? Color.black : colorDebug;

		int i = 0;
		int middleLine = this.height / 2;
		int middleColumn = this.width / 2;
		int placeCount = 0;

		string title = "";
		

		for (int indexOldY = this.floorBlockIndexY; indexOldY < this.floorBlockIndexY + this.height; indexOldY++) {

			int j = 0;
			for (int indexOldX = this.floorBlockIndexX; indexOldX < this.floorBlockIndexX + this.width; indexOldX++) {

				// A missing type or a list shorter than the grid also draws black, so a locked
				// block, which has no lists, shows all black.
				Color color = this.dicoPlaces.ContainsKey (ruleObject) && placeCount < this.dicoPlaces[ruleObject].Count && this.dicoPlaces[ruleObject] [placeCount] ? colorDebug : Color.black;

				// Only the centre square shows the allowed count and weight; e.g. with width 8 and
				// height 3 that is row 1, column 4.
				if (i == middleLine && j == middleColumn) {
					title = "NPA " + this.dicoNbrPlaceAllow[ruleObject] + ":W " + this.GetWeight(ruleObject);
					Logger.DisplayDebugColorSquare (
						debugGoCat,
						floor,
						IntPosition.GetIntPositionFromPosition (indexOldX, indexOldY),
						color,
						1,
						1,
						title,
						0.25f);
				} else {
					title = "KEY: " + ((this.placesKey.Count > placeCount) ? this.placesKey [placeCount] : "...");
					Logger.DisplayDebugColorSquare (
						debugGoCat,
						floor,
						IntPosition.GetIntPositionFromPosition (indexOldX, indexOldY),
						color,
						1,
						1,
						title,
						0.1f);
				}
				j++;
				placeCount++;
			}
			i++;
		}
	}
}
