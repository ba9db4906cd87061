/// <summary>
/// Indices into the truck's WheelOptions lists.
/// </summary>
public struct CurrentWheelOption
{
	public int widthIndex;
	public int heightIndex;
	public int wheelSizeIndex;
	public int wheelIndex;
	public int tireIndex;
}

/// <summary>
/// Suspension type indices and, within that type, lift and width indices.
/// </summary>
public struct CurrentSuspensionOption
{
	public int frontSuspTypeIndex;
	public int rearSuspTypeIndex;
	public int frontLiftIndex;
	public int rearLiftIndex;
	public int frontWidthIndex;
	public int rearWidthIndex;
}

/// <summary>
/// Powertrain levels, 1 to 30 each.
/// </summary>
public class CurrentPowertrainOption
{
	public int power = 1;
	public int traction = 1;
	public int brakes = 1;
}

/// <summary>
/// Spring and damper amounts of both ends.
/// </summary>
public class CurrentSuspensionTuning
{
	public float frontSuspSpringAmount;
	public float rearSuspSpringAmount;
	public float frontSuspDampAmount;
	public float rearSuspDampAmount;
}
