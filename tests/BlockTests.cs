/*
 * Unit tests for Block's grid of squares: which squares each object type may use, the per-type
 * counts and locks, how square indexes map to "x_y" keys, random draws, forced clearing and the
 * debug display. Most tests use NewBlock, whose blocks, per the assertions, have 8 x 3 squares
 * with keys whose x runs from 8 to 15. Each test builds its own Block, so no state carries from
 * one to the next.
 */
using UnityEngine;
using Xunit;

// The scripts share static state (Screen, Time, the room's corners), so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BlockTests {

	/// <summary>
	/// Every RuleObject but Loot: the five types that share the same closed edges in the first
	/// test.
	/// </summary>
	static readonly RuleObject[] EnemiesAndPlatforms = { RuleObject.EnemySol, RuleObject.EnemyAir, RuleObject.PlatformSolid, RuleObject.PlatformOneWay, RuleObject.PlatformMove };

	static Block NewBlock(bool isLastLeft = false, bool isLastRight = false, bool isLastTop = false) {
		// Block index 1 puts the keys' x at 8 + index % 8 and y at index / 8, as the assertions
		// show: index 0 is "8_0" and index 12 lies at (12, 1).
		return new Block (1, 0, 0, false, 3, isLastLeft, isLastRight, isLastTop);
	}

	[Fact]
	public void UnlockedBlockOpensItsFreeSquaresPerType() {
		// Of 24 squares, column 0 (indexes 0, 8, 16) and the top row (16 to 23) are closed: 24 − 3
		// − 8 + 1 for index 16, counted twice, gives 14; loot loses only the column, giving 21.
		Block block = NewBlock (isLastLeft: true, isLastTop: true);

		// 8 x 3 squares: column 0 is closed to everything, the top row to all but loot.
		foreach (RuleObject type in EnemiesAndPlatforms) {
			Assert.False (block.IsValidPlace (type, 0));
			Assert.True (block.IsValidPlace (type, 9));
			Assert.False (block.IsValidPlace (type, 17));
			Assert.Equal (14, block.dicoNbrPlaceAllow [type]);
		}
		Assert.False (block.IsValidPlace (RuleObject.Loot, 16));
		Assert.True (block.IsValidPlace (RuleObject.Loot, 17));
		Assert.Equal (21, block.dicoNbrPlaceAllow [RuleObject.Loot]);
		// The total counts every square of the grid, free or not.
		Assert.Equal (24, block.GetNbrTotalPlace (RuleObject.Loot));
		Assert.Equal (Block.CURRENT_DIFF_MIN, block.GetWeight (RuleObject.PlatformMove));
		Assert.False (block.IsLock (RuleObject.Loot));

		// With the last right block, column 7 (indexes 7, 15, 23) closes instead, and the top row
		// stays open: 24 − 3 = 21.
		Block right = NewBlock (isLastRight: true);
		Assert.False (right.IsValidPlace (RuleObject.Loot, 7));
		Assert.True (right.IsValidPlace (RuleObject.EnemySol, 22));
		Assert.Equal (21, right.dicoNbrPlaceAllow [RuleObject.EnemySol]);
	}

	[Fact]
	public void LockedBlockHasKeysOnlyAndGivesNoPlace() {
		// A locked block offers no square, yet its keys still map to indexes: with block index 0,
		// "5_0" is index 5.
		Block block = new Block (0, 0, 0, true, 3, false, false);

		Assert.Equal (0, block.GetNbrTotalPlace (RuleObject.Loot));
		Assert.Equal (5, block.GetIndexPlace ("5_0"));
		Assert.Null (block.GetRandomPlace (RuleObject.Loot));
		Assert.True (block.IsLock (RuleObject.Loot));
		Assert.False (block.ForcePlaceNotValid (RuleObject.Loot, 5));
	}

	[Fact]
	public void KeysFollowTheBlockAndSuperBlockOffsets() {
		Block block = new Block (2, 1, 2, false, 3, false, false);

		// The y of the keys starts from this value: index 9 is column 1, row 1, so its key is 2 ×
		// 8 + 1 = 17 and 15 + 1 = 16; a key outside the block gives −1.
		Assert.Equal (15, block.floorBlockIndexY);
		Assert.Equal ("17_16", block.GetPlacesKeyPos (9));
		Assert.Equal (9, block.GetIndexPlace ("17_16"));
		Assert.Equal (-1, block.GetIndexPlace ("0_0"));
	}

	[Fact]
	public void RandomPlaceIsAFreeSquareUntilNoneIsLeft() {
		Block block = NewBlock ();
		block.LockLineSquare (0, RuleObject.EnemyAir);
		// With rows 0 and 1 closed, only row 2 is left, indexes 16 to 23, whose keys have x 8 to
		// 15, so every draw must land there.
		block.LockLineSquare (1, RuleObject.EnemyAir);

		for (int i = 0; i < 20; i++) {
			IntPosition place = block.GetRandomPlace (RuleObject.EnemyAir);
			Assert.Equal (2, place.y);
			Assert.InRange (place.x, 8, 15);
		}

		block.LockLineSquare (2, RuleObject.EnemyAir);
		Assert.Null (block.GetRandomPlace (RuleObject.EnemyAir));
		Assert.True (block.IsLock (RuleObject.EnemyAir));

		// A count that drifted above the true flags also finds no place and locks the type.
		block.SetNbrPlaceAllow (RuleObject.EnemyAir, 3, true);
		Assert.False (block.IsLock (RuleObject.EnemyAir));
		Assert.Null (block.GetRandomPlace (RuleObject.EnemyAir));
		Assert.True (block.IsLock (RuleObject.EnemyAir));
	}

	[Fact]
	public void ForcePlaceNotValidClearsTheConflictingTypesOnce() {
		Block block = NewBlock ();

		// A solid platform takes the square from every type, so each count drops from 24 to 23.
		Assert.True (block.ForcePlaceNotValid (RuleObject.PlatformSolid, 3));
		foreach (RuleObject type in System.Enum.GetValues (typeof(RuleObject))) {
			Assert.False (block.IsValidPlace (type, 3));
			Assert.Equal (23, block.dicoNbrPlaceAllow [type]);
		}

		Assert.True (block.ForcePlaceNotValid (RuleObject.Loot, 4));
		Assert.False (block.IsValidPlace (RuleObject.PlatformSolid, 4));
		Assert.True (block.IsValidPlace (RuleObject.EnemySol, 4));
		Assert.True (block.IsValidPlace (RuleObject.PlatformOneWay, 4));

		Assert.True (block.ForcePlaceNotValid (RuleObject.PlatformOneWay, 5));
		Assert.False (block.IsValidPlace (RuleObject.PlatformMove, 5));
		Assert.True (block.IsValidPlace (RuleObject.Loot, 5));

		// Only the given types, never the origin type a second time.
		Assert.True (block.ForcePlaceNotValid (RuleObject.Loot, 6, RuleObject.EnemySol, RuleObject.Loot));
		Assert.False (block.IsValidPlace (RuleObject.EnemySol, 6));
		Assert.True (block.IsValidPlace (RuleObject.PlatformSolid, 6));

		// A square already cleared is not counted down again.
		Assert.False (block.ForcePlaceNotValid (RuleObject.PlatformSolid, 3));
		Assert.True (block.ForcePlaceNotValid (RuleObject.EnemySol, 4));
		Assert.Equal (21, block.dicoNbrPlaceAllow [RuleObject.PlatformSolid]);
		Assert.Equal (21, block.dicoNbrPlaceAllow [RuleObject.Loot]);
		Assert.Equal (21, block.GetNbrPlaceAtTrue (RuleObject.Loot));
	}

	[Fact]
	public void LockingAndValidatingPlaces() {
		Block block = NewBlock ();

		// Row 1 closes its 8 squares: 24 − 8 = 16; row 3 lies outside the 3-row grid and changes
		// nothing.
		block.LockLineSquare (1, RuleObject.Loot);
		block.LockLineSquare (3, RuleObject.Loot);
		Assert.Equal (16, block.dicoNbrPlaceAllow [RuleObject.Loot]);
		Assert.False (block.IsValidPlace (RuleObject.Loot, 8));
		Assert.True (block.IsValidPlace (RuleObject.Loot, 16));
		Assert.True (block.IsValidPlace (RuleObject.PlatformSolid, 8));

		// Only EnemySol is closed; the other types keep all 24 squares.
		block.SetLockPlaces (RuleObject.EnemySol, true);
		Assert.Equal (0, block.GetNbrPlaceAtTrue (RuleObject.EnemySol));
		Assert.True (block.IsLock (RuleObject.EnemySol));
		Assert.Equal (24, block.dicoNbrPlaceAllow [RuleObject.EnemyAir]);

		block.SetPlaceValid (RuleObject.EnemySol, 2);
		// Index 99 lies outside the grid, so the count rises only for index 2, to 1, and the
		// weight by 1.
		block.SetPlaceValid (RuleObject.EnemySol, 99);
		Assert.True (block.IsValidPlace (RuleObject.EnemySol, 2));
		Assert.Equal (1, block.dicoNbrPlaceAllow [RuleObject.EnemySol]);
		Assert.Equal (Block.CURRENT_DIFF_MIN + 1, block.GetWeight (RuleObject.EnemySol));
		Assert.False (block.IsLock (RuleObject.EnemySol));
	}

	[Fact]
	public void DebugDisplayLaysOneSquareACellUnderTheFloor() {
		Floor floor = new GameObject ("Floor").AddComponent<Floor> ();
		Block block = NewBlock ();
		block.ForcePlaceNotValid (RuleObject.Loot, 0);

		// One text square per cell goes under the floor's transform, at the cell's key position.
		block.DebugDisplay (DebugLogGo.Block, RuleObject.Loot, floor, Color.red);

		Assert.Equal (24, floor.transform.childCount);
		TextMesh taken = floor.transform.GetChild (0).GetComponent<TextMesh> ();
		TextMesh centre = floor.transform.GetChild (12).GetComponent<TextMesh> ();
		// The square taken by the forced place shows in black with its key; a free one shows in
		// the given colour with loot's count, 23 after one square was taken.
		Assert.Equal (Color.black, taken.color);
		Assert.Equal ("KEY: 8_0", taken.text);
		Assert.Equal (Color.red, centre.color);
		Assert.Equal ("NPA 23:W 1", centre.text);
		Assert.Equal (new Vector3 (12, 1, 0), floor.transform.GetChild (12).localPosition);
		Assert.Equal (0.25f, centre.characterSize);
	}
}
