/// <summary>
/// The cart's groups of purchase types, each with its own cost label and remove button.
/// </summary>
public enum PurchaseCategory
{
	Paint,
	Parts,
	Powertrain,
	Suspension,
	Tires
};
