/*
 * Keeps the truck's seven chosen colors in static fields and writes color, float and enum inputs
 * into the truck's procedural materials from TruckMainMaster.Instance. Colors round-trip as text:
 * GetColorsString joins seven 'r,g,b' triples with '|', and SetColors parses such triples and
 * passes each to ChangeColor. ChangeColor records the color in its field and sets the material
 * input named after the enum member. ChangeColor, ChangeFloat and ChangeEnum share the static mat
 * field, which holds the material the latest of those calls chose.
 */
namespace Managers {
	using UnityEngine;
	using System.Collections.Generic;
	using System.Globalization;

	public static class SubstanceManager {

		/// <summary>
		/// ChangeColor sets these for the matching types; GetColorsString and GetColorsList read
		/// them in the fixed order body, metal, tube, axle, ring, spoke, bolt, which is the order
		/// SetColors expects back.
		/// </summary>
		public static Color colorBody;
		public static Color colorMetal;
		public static Color colorTube;
		public static Color colorAxle;
		public static Color colorRing;
		public static Color colorSpoke;
		public static Color colorBolt;

		/// <summary>
		/// Material chosen by the most recent ChangeColor, ChangeFloat or ChangeEnum call; a type
		/// with no case in that call's switch leaves it at the previous call's material.
		/// </summary>
		private static ProceduralMaterial mat;

		/// <summary>
		/// Gets the color string.
		/// </summary>
		/// <returns>The color string.</returns>
		public static string GetColorsString() {
			// Seven slots separated by '|', each an 'r,g,b' triple without alpha; e.g. a white
			// body and black metal begin '1,1,1|0,0,0|'.
			string colorString = string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}",ConvertColorToString(colorBody),ConvertColorToString(colorMetal),
				ConvertColorToString(colorTube),ConvertColorToString(colorAxle),ConvertColorToString(colorRing),
				ConvertColorToString(colorSpoke),ConvertColorToString(colorBolt));
				
			return colorString;
		}

		/// <summary>
		/// Gets the color list.
		/// </summary>
		/// <returns>The color list.</returns>
		public static List<Color32> GetColorsList() {
			List<Color32> colorList = new List<Color32> ();
			// Each Color becomes a Color32 through Unity's implicit conversion, which scales
			// channels from 0–1 to 0–255, e.g. 1 becomes 255.
			colorList.Add (colorBody);
			colorList.Add (colorMetal);
			colorList.Add (colorTube);
			colorList.Add (colorAxle);
			colorList.Add (colorRing);
			colorList.Add (colorSpoke);
			colorList.Add (colorBolt);

			return colorList;
		}


		/// <summary>
		/// Converts the one color to a string value.
		/// </summary>
		/// <returns>The color to string.</returns>
		/// <param name="color">Color.</param>
		public static string ConvertColorToString(Color color) {
			// Invariant culture keeps '.' as the decimal mark so the ',' separators stay
			// unambiguous; e.g. Color(1, 0.5, 0) gives '1,0.5,0'.
			return string.Format (CultureInfo.InvariantCulture,"{0},{1},{2}",color.r,color.g,color.b);
		} 

		/// <summary>
		/// Converts the string to a UnityEngine.Color.
		/// </summary>
		/// <returns>The string to color.</returns>
		/// <param name="colorString">Color string.</param>
		public static Color ConvertStringToColor(string colorString) {
			// Needs at least three parts: fewer throws IndexOutOfRangeException, a non-number
			// throws FormatException, and extra parts such as an alpha are ignored.
			string[] arry = colorString.Split(new char[]{','});
			// The three-argument Color constructor sets alpha to 1.
			Color color = new Color(float.Parse(arry[0],CultureInfo.InvariantCulture),float.Parse(arry[1],CultureInfo.InvariantCulture),float.Parse(arry[2],CultureInfo.InvariantCulture));
			return color;
		}
		
		/// <summary>
		/// Sets the color.
		/// </summary>
		/// <param name="colorStrings">Color Strings.</param>
		public static void SetColors(string[] colorStrings) {

			// Every entry is parsed before any is applied, so a malformed one throws with no color
			// changed; at least seven entries are needed, in GetColorsString's order, which
			// matches that string split on '|'.
			Color bodyColor = ConvertStringToColor(colorStrings[0]);
			Color metalColor = ConvertStringToColor(colorStrings[1]);
			Color tubeColor = ConvertStringToColor(colorStrings[2]);
			Color axleColor = ConvertStringToColor(colorStrings[3]);
			Color ringColor = ConvertStringToColor(colorStrings[4]);
			Color spokeColor = ConvertStringToColor(colorStrings[5]);
			Color boltColor = ConvertStringToColor(colorStrings[6]);

			ChangeColor (ColorType.Color_1, bodyColor);
			ChangeColor(ColorType.Metals,metalColor);
			ChangeColor(ColorType.Tubes,tubeColor);
			ChangeColor(ColorType.Links_and_axles,axleColor);
			ChangeColor (ColorType.Ring_Color, ringColor);
			ChangeColor (ColorType.Spoke_Color, spokeColor);
			ChangeColor (ColorType.Bolt_Color, boltColor);


		}

		/// <summary>
		/// Sets the colors.
		/// </summary>
		/// <param name="body">Body.</param>
		/// <param name="metal">Metal.</param>
		/// <param name="tube">Tube.</param>
		/// <param name="axle">Axle.</param>
		public static void SetColors(Color body,Color metal,Color tube,Color axle,Color ring,Color spoke,Color bolt) {
			ChangeColor (ColorType.Color_1, body);
			ChangeColor(ColorType.Metals,metal);
			ChangeColor(ColorType.Tubes,tube);
			ChangeColor(ColorType.Links_and_axles,axle);
			ChangeColor (ColorType.Ring_Color, ring);
			ChangeColor (ColorType.Spoke_Color, spoke);
			ChangeColor (ColorType.Bolt_Color, bolt);
		}
		
		/// <summary>
		/// Picks a material by type and records the color for the seven saved types. It then sets
		/// the Substance input named type.ToString(), e.g. 'Bolt_Color', and rebuilds. Returns the
		/// chosen material, or null when TruckMainMaster holds none for that slot.
		/// </summary>
		public static ProceduralMaterial ChangeColor(ColorType type, Color toColor) {
			switch(type) {
				case ColorType.Color_1:
					colorBody = toColor;
					mat = CheckIfSameMaterial(TruckMainMaster.Instance.bodyMat);
				break;
				// Color_2, Color_Glass, Color_Mud_Dry and, below, Tread_Color, Tire_Color and
				// Tire_Ovrlay store no field, so they change the material but appear in neither
				// GetColorsString nor GetColorsList.
				case ColorType.Color_2:
					mat = CheckIfSameMaterial(TruckMainMaster.Instance.bodyMat);
				break;
				case ColorType.Color_Glass:
					mat = CheckIfSameMaterial(TruckMainMaster.Instance.bodyMat);
				break;
				case ColorType.Color_Mud_Dry:
					mat = CheckIfSameMaterial(TruckMainMaster.Instance.bodyMat);
				break;
				case ColorType.Metals:
					colorMetal = toColor;
					mat = CheckIfSameMaterial(TruckMainMaster.Instance.partsMat);
				break;
				case ColorType.Tubes:
					colorTube = toColor;
					mat = CheckIfSameMaterial(TruckMainMaster.Instance.partsMat);
				break;
				case ColorType.Links_and_axles:
					colorAxle = toColor;
					mat = CheckIfSameMaterial(TruckMainMaster.Instance.partsMat);
				break;
				case ColorType.Ring_Color:
					colorRing = toColor;
					mat = CheckIfSameMaterial(TruckMainMaster.Instance.wheelMat);
				break;
				case ColorType.Spoke_Color:
					colorSpoke = toColor;
					mat = CheckIfSameMaterial(TruckMainMaster.Instance.wheelMat);
				break;
				case ColorType.Bolt_Color:
					colorBolt = toColor;
					mat = CheckIfSameMaterial(TruckMainMaster.Instance.wheelMat);
				break;
				case ColorType.Tread_Color:
					mat = CheckIfSameMaterial(TruckMainMaster.Instance.wheelMat);
				break;
				case ColorType.Tire_Color:
					mat = CheckIfSameMaterial(TruckMainMaster.Instance.wheelMat);
				break;
				case ColorType.Tire_Ovrlay:
					mat = CheckIfSameMaterial(TruckMainMaster.Instance.wheelMat);
				break;
			}
			
			// A null material skips the Substance update, but the color field above has already
			// been set.
			if(mat != null) {
				mat.cacheSize = ProceduralCacheSize.High;
				mat.SetProceduralColor(type.ToString(),toColor);
				mat.RebuildTextures();
			}
			return mat;
		}
		/// <summary>
		/// Checks if the same material.
		/// </summary>
		/// <returns>The current material if it is the same one, otherwise the new material.</returns>
		public static ProceduralMaterial CheckIfSameMaterial(ProceduralMaterial newMat) {
			// mat here is whatever the previous ChangeColor, ChangeFloat or ChangeEnum call left,
			// and null before the first of them.
			if(newMat == mat) {
				return mat;
			}
			else {
				return newMat;
			}
		}

		/// <summary>
		/// Changes the float.
		/// </summary>
		/// <param name="type">Type.</param>
		/// <param name="toAmount">To amount.</param>
		public static void ChangeFloat(FloatType type,float toAmount) {
			// Each listed case selects the body material. The value is stored nowhere in this
			// class, so float settings are absent from the color string and list.
			switch(type) {
				case FloatType.Color_Dust_Saturation:
					mat = TruckMainMaster.Instance.bodyMat;
				break;
				case FloatType.Color_Dust_Hue:
					mat = TruckMainMaster.Instance.bodyMat;
				break;
				case FloatType.Color_Dust_Contrast:
					mat = TruckMainMaster.Instance.bodyMat;
				break;
				case FloatType.Wear_Edge:
					mat = TruckMainMaster.Instance.bodyMat;
				break;
				case FloatType.Wear_Body:
					mat = TruckMainMaster.Instance.bodyMat;
				break;
				case FloatType.Wear_Body_Secondary:
					mat = TruckMainMaster.Instance.bodyMat;
				break;
				case FloatType.Wear_BM:
					mat = TruckMainMaster.Instance.bodyMat;
				break;
				case FloatType.Mud_Start:
					mat = TruckMainMaster.Instance.bodyMat;
				break;
				case FloatType.Mud_Start_Specular:
					mat = TruckMainMaster.Instance.bodyMat;
				break;
				case FloatType.Mud_Amount:
					mat = TruckMainMaster.Instance.bodyMat;
				break;
				case FloatType.Mud_Amount_Specular:
					mat = TruckMainMaster.Instance.bodyMat;
				break;
				case FloatType.Mud_BM:
					mat = TruckMainMaster.Instance.bodyMat;
				break;
				case FloatType.Mud_Dry_Start:
					mat = TruckMainMaster.Instance.bodyMat;
				break;
				case FloatType.Mud_Dry_Amount:
					mat = TruckMainMaster.Instance.bodyMat;
				break;
				case FloatType.Dirt_Amount:
					mat = TruckMainMaster.Instance.bodyMat;
				break;
				case FloatType.Dust_Amount:
					mat = TruckMainMaster.Instance.bodyMat;
				break;
				case FloatType.Dust_BM:
					mat = TruckMainMaster.Instance.bodyMat;
				break;
				case FloatType.WW1:
					mat = TruckMainMaster.Instance.bodyMat;
				break;
				case FloatType.WW2:
					mat = TruckMainMaster.Instance.bodyMat;
				break;
				case FloatType.Tire_and_wheel_dirtiness:
					mat = TruckMainMaster.Instance.bodyMat;
				break;
				case FloatType.Tire_Mud:
					mat = TruckMainMaster.Instance.bodyMat;
				break;
				case FloatType.Lug_Mud:
					mat = TruckMainMaster.Instance.bodyMat;
				break;
			}
			if(mat != null) {
				// Sets the float input named after the enum member, e.g. FloatType.Mud_Amount
				// writes 'Mud_Amount', then rebuilds, raises the cache size and clears the cache.
				mat.SetProceduralFloat(type.ToString(),toAmount);
				mat.RebuildTextures();
				mat.cacheSize = ProceduralCacheSize.High;
				mat.ClearCache();
			}
		}

		/// <summary>
		/// Changes the enum.
		/// </summary>
		/// <param name="type">Type.</param>
		/// <param name="toIndex">To index.</param>
		public static void ChangeEnum(EnumType type,int toIndex) {
			// Both cases select the wheel material; toIndex picks one option of the input named
			// 'Tires' or 'Wheels', and GetEnumCount on that material reports how many options
			// exist.
			switch(type) {
				case EnumType.Tires:
					mat = TruckMainMaster.Instance.wheelMat;
				break;
				case EnumType.Wheels:
					mat = TruckMainMaster.Instance.wheelMat;
				break;
			}
			if(mat != null) {
				mat.SetProceduralEnum(type.ToString(),toIndex);
				mat.RebuildTextures();
				mat.cacheSize = ProceduralCacheSize.High;
				mat.ClearCache();
			}
		}
		/// <summary>
		/// Uses its mat parameter, not the static field. Scans every property description, logging
		/// each, and returns the option count of the last one named type.ToString(), or 0 when none
		/// matches; e.g. a 'Wheels' input with four options gives 4.
		/// </summary>
		public static int GetEnumCount(EnumType type,ProceduralMaterial mat) {
			int count = 0;
			foreach(ProceduralPropertyDescription property in mat.GetProceduralPropertyDescriptions()) {
				Debug.Log(property.label + " , " + property.name + " , " + property.type);
				if(property.name.Equals(type.ToString())) {
						count = property.enumOptions.Length;
					}
			}
			return count;
		}
	}
}
