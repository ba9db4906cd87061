/// <summary>
/// Which corner of the truck a wheel sits at.
/// </summary>
public enum Corner
{
	FrontLeft,
	FrontRight,
	RearLeft,
	RearRight
}
