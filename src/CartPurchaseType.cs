/// <summary>
/// What one cart entry buys. Inspector fields store these by number, so new values go at the end.
/// </summary>
public enum CartPurchaseType
{
	PartsBed,
	PartsBody,
	PartsFrontBumper,
	PartsFrontFender,
	PartsHood,
	PartsMirror,
	PartsRearBumper,
	PartsRearFender,
	PartsSlider,
	Paint,
	Power,
	Traction,
	Brakes,
	TireType,
	TireWidth,
	TireHeight,
	RimType,
	RimHeight,
	SuspensionFrontType,
	SuspensionFrontWidth,
	SuspensionFrontHeight,
	SuspensionRearType,
	SuspensionRearWidth,
	SuspensionRearHeight
};
