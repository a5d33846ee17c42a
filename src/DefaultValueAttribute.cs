using System;

/// <summary>
/// Valeur par défaut d'un champ de CanGenVar, gardée sous la forme de la string donnée
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class DefaultValueAttribute : Attribute {

	public readonly string value;

	public DefaultValueAttribute(string value) {

		this.value = value;
	}
}
