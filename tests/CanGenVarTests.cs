using Xunit;

public class CanGenVarTests {

	/// <summary>
	/// Builds a CanGenVar with every public bool field set to true, so any false seen after
	/// validation comes from the one cleared flag.
	/// </summary>
	static CanGenVar AllOn() {
		CanGenVar canGen = new CanGenVar ();
		// Only bool-typed fields are set; fields of other types keep their constructor values.
		foreach (var field in typeof(CanGenVar).GetFields ()) {
			if (field.FieldType == typeof(bool))
				field.SetValue (canGen, true);
		}
		return canGen;
	}

	[Fact]
	public void ClearedParentClearsItsChildrenDownTheChain() {
		// Each case clears one flag on a fresh all-on instance, calls ValidateCanGenDependency,
		// then checks that flags below it are false while other branches stay true.
		CanGenVar noCenter = AllOn ();
		noCenter.SideCenter = false;
		noCenter.ValidateCanGenDependency ();
		Assert.False (noCenter.SideCenterLeft || noCenter.SideCenterRight || noCenter.VerticalSideTop || noCenter.VerticalSideBottom);
		Assert.False (noCenter.VerticalSideTopLeft || noCenter.VerticalSideTopRight || noCenter.VerticalSideBottomLeft || noCenter.VerticalSideBottomRight);
		// Vertical and its direct children are not below SideCenter, so they survive.
		Assert.True (noCenter.Vertical && noCenter.VerticalTop && noCenter.VerticalBottom);

		CanGenVar noLeft = AllOn ();
		noLeft.SideCenterLeft = false;
		noLeft.ValidateCanGenDependency ();
		Assert.False (noLeft.VerticalSideTopLeft || noLeft.VerticalSideBottomLeft);
		Assert.True (noLeft.VerticalSideTopRight && noLeft.VerticalSideTop);

		CanGenVar noVertical = AllOn ();
		noVertical.Vertical = false;
		noVertical.ValidateCanGenDependency ();
		// Clearing Vertical reaches its corner flags two levels down, but SideCenterLeft stays
		// set.
		Assert.False (noVertical.VerticalTop || noVertical.VerticalBottom || noVertical.VerticalSideTopRight || noVertical.VerticalSideBottomLeft);
		Assert.True (noVertical.SideCenterLeft);

		CanGenVar noTop = AllOn ();
		noTop.VerticalTop = false;
		noTop.ValidateCanGenDependency ();
		Assert.False (noTop.VerticalSideTop || noTop.VerticalSideTopLeft || noTop.VerticalSideTopRight);
		// Clearing VerticalTop leaves the bottom branch intact.
		Assert.True (noTop.VerticalSideBottomLeft && noTop.VerticalBottom);
	}
}
