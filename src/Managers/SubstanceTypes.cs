/*
 * Three enums, one for each kind of material input: colours, floats and enum choices. Callers pick
 * an input as a typed member rather than as a free string.
 */
namespace Managers {

	// The member names are the input names of the truck's Substance materials.

	public enum ColorType {
		Color_1,
		Color_2,
		Color_Glass,
		Color_Mud_Dry,
		Metals,
		Tubes,
		Links_and_axles,
		Ring_Color,
		Spoke_Color,
		Bolt_Color,
		Tread_Color,
		Tire_Color,
		Tire_Ovrlay
	}

	public enum FloatType {
		Color_Dust_Saturation,
		Color_Dust_Hue,
		Color_Dust_Contrast,
		Wear_Edge,
		Wear_Body,
		Wear_Body_Secondary,
		Wear_BM,
		Mud_Start,
		Mud_Start_Specular,
		Mud_Amount,
		Mud_Amount_Specular,
		Mud_BM,
		Mud_Dry_Start,
		Mud_Dry_Amount,
		Dirt_Amount,
		Dust_Amount,
		Dust_BM,
		WW1,
		WW2,
		Tire_and_wheel_dirtiness,
		Tire_Mud,
		Lug_Mud
	}

	public enum EnumType {
		Tires,
		Wheels
	}
}
