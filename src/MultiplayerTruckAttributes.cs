using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// A player's truck look as sent to the other players, in the form TruckMainProxy.ApplyAttributes
/// reads: 33 bytes (truck id, suspension, wheels, seven RGB colours) and the numbers of the parts
/// shown. Made without arrays, it reads them from the current truck.
/// </summary>
public class MultiplayerTruckAttributes
{
	byte[] byteArray;
	short[] shortArray;

	public MultiplayerTruckAttributes()
	{
	}

	public MultiplayerTruckAttributes(byte[] byteArray, short[] shortArray)
	{
		this.byteArray = byteArray;
		this.shortArray = shortArray;
	}

	/// <summary>
	/// The stock look: truck 0, the first of every option, white paint, no parts.
	/// </summary>
	public MultiplayerTruckAttributes GetDefaults()
	{
		byte[] defaults = new byte[33];
		for (int i = 12; i < defaults.Length; i++)
		{
			defaults[i] = 255;
		}
		return new MultiplayerTruckAttributes(defaults, new short[] { 0 });
	}

	/// <summary>
	/// [0] truck id; [1..3] front width, lift, type; [4..6] rear width, lift, type; [7..11] tire
	/// width, tire height, rim size, tire style, wheel style; [12..32] body, metal, tube, axle, ring,
	/// spoke and bolt colours as RGB.
	/// </summary>
	public byte[] GetByteArray()
	{
		if (byteArray != null)
			return byteArray;

		TruckMainMaster truck = TruckMainMaster.Instance;
		CurrentSuspensionOption suspension = truck.GetSuspensionOption();
		CurrentWheelOption wheel = truck.GetWheelOption();

		List<byte> bytes = new List<byte>();
		bytes.Add((byte)truck.truckId);
		bytes.Add((byte)suspension.frontWidthIndex);
		bytes.Add((byte)suspension.frontLiftIndex);
		bytes.Add((byte)suspension.frontSuspTypeIndex);
		bytes.Add((byte)suspension.rearWidthIndex);
		bytes.Add((byte)suspension.rearLiftIndex);
		bytes.Add((byte)suspension.rearSuspTypeIndex);
		bytes.Add((byte)wheel.widthIndex);
		bytes.Add((byte)wheel.heightIndex);
		bytes.Add((byte)wheel.wheelSizeIndex);
		bytes.Add((byte)wheel.tireIndex);
		bytes.Add((byte)wheel.wheelIndex);
		foreach (Color32 color in Managers.SubstanceManager.GetColorsList())
		{
			bytes.Add(color.r);
			bytes.Add(color.g);
			bytes.Add(color.b);
		}
		return bytes.ToArray();
	}

	/// <summary>
	/// [0] truck id, then the number of each part shown, taken from the first five characters of
	/// its name as SaveManager.SaveParts does.
	/// </summary>
	public short[] GetShortArray()
	{
		if (shortArray != null)
			return shortArray;

		List<short> parts = new List<short>();
		parts.Add((short)TruckMainMaster.Instance.truckId);
		foreach (Transform part in TruckMainMaster.Instance.bodyParts.transform)
		{
			if (part.gameObject.activeInHierarchy)
			{
				parts.Add(short.Parse(Regex.Match(part.name.Substring(0, 5), @"\d+").Value));
			}
		}
		return parts.ToArray();
	}
}
