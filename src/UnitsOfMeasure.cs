/// <summary>
/// Converts values given in seconds, meters or kilograms into a chosen unit by switching on the
/// enum. The base unit returns the input unchanged. For example, 7200 seconds as Hours gives 2,
/// 1000 meters as Miles gives about 0.621, and 10 kilograms as Pounds gives 22.0462. Settings
/// stores SystemOfUnits cast to int, so Metric is 0 and Imperial is 1, and reordering members
/// changes what saved values mean.
/// </summary>
public static class UnitsOfMeasure
{
	public enum SystemOfUnits
	{
		Metric,
		Imperial
	};

	public enum TimeIncrement
	{
		Seconds,
		Minutes,
		Hours,
		Days
	};

	public enum Distance
	{
		Meters,
		Kilometers,
		Feet,
		Miles
	};

	public enum Weight
	{
		Kilograms,
		Pounds
	};

	public static float GetTime(float inValue, TimeIncrement unit)
	{
		float returnValue = inValue;

		switch(unit)
		{
		case TimeIncrement.Seconds:
			break;
		case TimeIncrement.Minutes:
			returnValue /= 60f;
			break;
		case TimeIncrement.Hours:
			returnValue /= 60f * 60f;
			break;
		case TimeIncrement.Days:
			returnValue /= 60f * 60f * 24f;
			break;
		}

		return returnValue;
	}

	public static float GetDistance(float inValue, UnitsOfMeasure.Distance unit)
	{
		float returnValue = inValue;

		switch(unit)
		{
		case Distance.Meters:
			break;
		case Distance.Kilometers:
			returnValue *= 0.001f;
			break;
		case Distance.Feet:
			returnValue *= 3.28084f;
			break;
		case Distance.Miles:
			returnValue *= 0.000621371f;
			break;
		}

		return returnValue;
	}

	public static float GetWeight(float inValue, UnitsOfMeasure.Weight unit)
	{
		float returnValue = inValue;

		switch(unit)
		{
		case Weight.Kilograms:
			break;
		case Weight.Pounds:
			returnValue *= 2.20462f;
			break;
		}

		return returnValue;
	}

}
