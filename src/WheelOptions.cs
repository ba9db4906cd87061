using System.Collections.Generic;

/// <summary>
/// The wheel choices of a truck: sizes in inches, wheel and tire styles, and the index of each that
/// the truck comes with (owned for free).
/// </summary>
[System.Serializable]
public class WheelOptions
{
	public List<float> widths = new List<float>();
	public List<float> heights = new List<float>();
	public List<float> rims = new List<float>();
	public List<string> wheelTypes = new List<string>();
	public List<string> tireType = new List<string>();

	public int widthDefault;
	public int heightsDefault;
	public int rimsDefault;
	public int wheelTypesDefault;
	public int tireTypesDefault;
}
