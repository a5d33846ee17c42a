using UnityEngine;

/// <summary>
/// Outil définissant les conditions de génération d'un Bloc client
/// Le but étant d'avoir un objet centralisé qui contient la représentation
/// de nos clients blocks. le but final pour fusionner les nouveaux
/// et les anciens blocks. ATTENTION cela entrainera un redéfinition
/// de tout les sauvegardes de maps et de Preview
/// </summary>
[System.Serializable]
public class CanGenVar {

	public const string BOOL_STRING_TRUE = "true";
	public const string BOOL_STRING_FALSE = "false";

	/// <summary>
	/// These are strings because the DefaultValue attribute takes them in that form; the continue
	/// values are in the 0 to 100 range set by Range.
	/// </summary>
	public const string INT_STRING_DEFAULT_MAX = "100";
	public const string INT_STRING_DEFAULT_MIDDLE = "50";
	public const string INT_STRING_DEFAULT_MIN = "0";

	[DefaultValue(BOOL_STRING_TRUE)]
	[Header("CENTER")]
	public bool SideCenter;

	[DefaultValue(BOOL_STRING_TRUE)]
	public bool SideCenterLeft;
	[DefaultValue(INT_STRING_DEFAULT_MIDDLE)]
	[Range(0, 100f)]
	public float ContinueCenterLeft;
	/// <summary>
	/// Step forces use a 0 to 10 range, unlike the 0 to 100 continue values.
	/// </summary>
	[DefaultValue(INT_STRING_DEFAULT_MIN)]
	[Range(0, 10f)]
	public float ForceStepCenterLeft;

	[DefaultValue(BOOL_STRING_TRUE)]
	public bool SideCenterRight;
	[DefaultValue(INT_STRING_DEFAULT_MIDDLE)]
	[Range(0, 100f)]
	public float ContinueCenterRight;
	[DefaultValue(INT_STRING_DEFAULT_MIN)]
	[Range(0, 10f)]
	public float ForceStepCenterRight;

	[Header("VERTICAL")]
	[DefaultValue(BOOL_STRING_TRUE)]
	public bool Vertical;

	[Header("VERTICAL TOP")]
	[DefaultValue(BOOL_STRING_TRUE)]
	public bool VerticalTop;
	[Range(0, 100f)]
	[DefaultValue(INT_STRING_DEFAULT_MIDDLE)]
	public float ContinueTop;

	[DefaultValue(BOOL_STRING_TRUE)]
	public bool VerticalSideTop;

	[DefaultValue(BOOL_STRING_TRUE)]
	public bool VerticalSideTopLeft;
	[Range(0, 100f)]
	[DefaultValue(INT_STRING_DEFAULT_MIDDLE)]
	public float ContinueTopLeft;

	[DefaultValue(BOOL_STRING_TRUE)]
	public bool VerticalSideTopRight;
	[Range(0, 100f)]
	[DefaultValue(INT_STRING_DEFAULT_MIDDLE)]
	public float ContinueTopRight;


	[Header("VERTICAL BOTTOM")]
	[DefaultValue(BOOL_STRING_TRUE)]
	public bool VerticalBottom;
	[Range(0, 100f)]
	[DefaultValue(INT_STRING_DEFAULT_MIDDLE)]
	public float ContinueBottom;

	[DefaultValue(BOOL_STRING_TRUE)]
	public bool VerticalSideBottom;

	[DefaultValue(BOOL_STRING_TRUE)]
	public bool VerticalSideBottomLeft;
	[Range(0, 100f)]
	[DefaultValue(INT_STRING_DEFAULT_MIDDLE)]
	public float ContinueBottomLeft;

	[DefaultValue(BOOL_STRING_TRUE)]
	public bool VerticalSideBottomRight;
	[Range(0, 100f)]
	[DefaultValue(INT_STRING_DEFAULT_MIDDLE)]
	public float ContinueBottomRight;
		
	/// <summary>
	/// Defaults to false, unlike the side and vertical flags, which default to true.
	/// </summary>
	[DefaultValue(BOOL_STRING_FALSE)]
	[Header("OTHER VAR CAN")]
	public bool CanGenVerticalIfNoSide;

	[Header("RANDOM TOP/BOTTOM")]
	[DefaultValue(BOOL_STRING_FALSE)]
	public bool CanRandomTopCenterPosition;
	[DefaultValue(BOOL_STRING_FALSE)]
	public bool CanRandomBottomCenterPosition;

	[Header("SIDE ACCESSIBILITY")]
	[DefaultValue(BOOL_STRING_FALSE)]
	public bool SideCenterLeftAccessibility;
	[Range(0, 100f)]
	[DefaultValue(INT_STRING_DEFAULT_MIN)]
	public float ContinueCenterLeftAccessibility;

	[DefaultValue(BOOL_STRING_FALSE)]
	public bool SideCenterRightAccessibility;
	[Range(0, 100f)]
	[DefaultValue(INT_STRING_DEFAULT_MIN)]
	public float ContinueCenterRightAccessibility;

	public CanGenVar () {

	}

	/// <summary>
	/// Validates the can gen dependency.
	/// Check les dépendace CanGen pour pas avoir de possiblité
	/// aberrante
	/// </summary>
	public void ValidateCanGenDependency() {
		
		// Si on peut pas gen de côté central on ne peut pas gen / à gauche / à droite
		if (!this.SideCenter) {
			this.SideCenterLeft = false;
			this.SideCenterRight = false;

			this.VerticalSideTop = false;
			this.VerticalSideBottom = false;
		}

		if (!this.SideCenterLeft) {
			this.VerticalSideTopLeft = false;
			this.VerticalSideBottomLeft = false;
		}
			
		if (!this.SideCenterRight) {
			this.VerticalSideTopRight = false;
			this.VerticalSideBottomRight = false;
		}

		// Si on peut pas gen en vertical on ne peut pas gen en haut / en bas
		if(!this.Vertical) {
			this.VerticalTop = false;
			this.VerticalBottom = false;

			this.VerticalSideTop = false;
			this.VerticalSideBottom = false;
		}

		// These run after the Vertical check so that turning off Vertical also clears the side
		// flags through VerticalTop and VerticalBottom.
		if (!this.VerticalTop)
			this.VerticalSideTop = false;

		if (!this.VerticalBottom)
			this.VerticalSideBottom = false;

		// Placed last so that every earlier path that clears VerticalSideTop or VerticalSideBottom
		// also clears their left and right children.
		if (!this.VerticalSideTop) {
			this.VerticalSideTopLeft = false;
			this.VerticalSideTopRight = false;
		}

		if (!this.VerticalSideBottom) {
			this.VerticalSideBottomLeft = false;
			this.VerticalSideBottomRight = false;
		}
	}
}
