/// <summary>
/// The settings that a GraphicsSettingsElement arrow steps through GraphicsSettingsGUI.
/// </summary>
public enum GraphicsSettingsType
{
	FPS,
	Dust,
	Terrain,
	Shadows,
	PostProcessing,
	Reflections,
	TextureSize,
	Resolution
}
