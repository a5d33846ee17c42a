using System;
using System.Collections.Generic;

/// <summary>
/// Base des Blocks : par type d'objet, l'état de lock, le nombre de places permises et le poids
/// </summary>
public abstract class AbstractBlock {

	public Dictionary<RuleObject, bool> dicoLocked = new Dictionary<RuleObject, bool> ();
	public Dictionary<RuleObject, int> dicoNbrPlaceAllow = new Dictionary<RuleObject, int> ();
	Dictionary<RuleObject, float> dicoWeight = new Dictionary<RuleObject, float> ();

	/// <summary>
	/// Met chaque type d'objet dans les trois dictionnaires : pas locké, 0 place, poids 0
	/// </summary>
	protected void InitializeData() {

		foreach (RuleObject ruleObject in Enum.GetValues (typeof(RuleObject))) {
			this.dicoLocked [ruleObject] = false;
			this.dicoNbrPlaceAllow [ruleObject] = 0;
			this.dicoWeight [ruleObject] = 0;
		}
	}

	public void SetNbrPlaceAllow(RuleObject ruleObject, int nbrPlace, bool updateLock) {

		this.dicoNbrPlaceAllow [ruleObject] = nbrPlace;
		if (updateLock)
			this.UpdateLock (ruleObject);
	}

	public void UpdateNbrPlaceAllow(RuleObject ruleObject, int addValue) {

		this.dicoNbrPlaceAllow [ruleObject] += addValue;
	}

	/// <summary>
	/// Lock le type quand il n'a plus de place permise, l'unlock sinon
	/// </summary>
	public void UpdateLock(RuleObject ruleObject) {

		this.dicoLocked [ruleObject] = this.dicoNbrPlaceAllow [ruleObject] <= 0;
	}

	public bool IsLock(RuleObject ruleObject) {

		return this.dicoLocked [ruleObject];
	}

	public void SetWeightBlock(RuleObject ruleObject, float weight) {

		this.dicoWeight [ruleObject] = weight;
	}

	public void AddWeight(RuleObject ruleObject, float addValue) {

		this.dicoWeight [ruleObject] += addValue;
	}

	public float GetWeight(RuleObject ruleObject) {

		return this.dicoWeight [ruleObject];
	}
}
