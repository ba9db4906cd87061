/// <summary>
/// Which end of the truck a suspension setting is for.
/// </summary>
public enum FrontOrRear
{
	Front,
	Rear,
	Both
}
