/*
 * Holds each graphics option as an index that wraps around, applies it to Unity's quality and
 * screen settings, and keeps it in storage through SaveManager. Awake records the screen size and
 * loads the saved indices. AdjustSetting takes a settings element and either steps its index or,
 * with isFromSave, leaves the index alone. It then calls the matching Change method, which applies
 * the value and returns the text for the element's label. Save writes the indices back and runs
 * whenever the component is disabled.
 */
using UnityEngine;

public class GraphicsSettingsGUI : MonoBehaviour
{
    /// <summary>
    /// Frame-rate target; AdjustSetting switches it between 30 and 60 and leaves any other loaded
    /// value as it is.
    /// </summary>
    private int fps;
    /// <summary>
    /// Neither loaded nor saved, so it starts at 0 on each run.
    /// </summary>
    private int dustIndex;
    private int terrainIndex;
    public int shadowsIndex;
    private int textureSizeIndex;
	public int resolutionIndex;

	/// <summary>
	/// Each max is the highest valid index: stepping past it wraps to 0, and stepping below 0 wraps
	/// to it.
	/// </summary>
	private const int dustIndexMax = 2;
    private const int terrainIndexMax = 3;
    private const int shadowsIndexMax = 1;
    private const int textureSizeIndexMax = 3;
	private const int resolutionIndexMax = 3;

	/// <summary>
	/// Screen size as recorded in Awake. Every resolution step is scaled from this and not from the
	/// current screen, so lowering and then raising the setting can reach full size again.
	/// </summary>
	Resolution nativeRes;

    static GraphicsSettingsGUI instance;

    /// <summary>
    /// Falls back to a scene search when asked for before Awake has set the instance.
    /// </summary>
    public static GraphicsSettingsGUI Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<GraphicsSettingsGUI>();
            }
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
		// Recorded here, before this class has changed the resolution.
		nativeRes.height = Screen.height;
		nativeRes.width = Screen.width;
        // Placed ahead of the loads, so whatever it changes in the stored settings is in place
        // when they are read.
        SaveManager.NeedsResetOfSettings();
        terrainIndex = SaveManager.LoadTerrainDetail();
        shadowsIndex = SaveManager.LoadShadowDetail();
        textureSizeIndex = SaveManager.LoadTextureDetail();
		resolutionIndex = SaveManager.LoadResolutionDetail();
        // Only the fields are restored here; nothing reaches the engine until AdjustSetting runs
        // for each element.
        fps = SaveManager.LoadFPS();
    }

    /// <summary>
    /// Unity also disables a component before destroying it, so the current indices are saved in
    /// that case as well.
    /// </summary>
    void OnDisable()
    {
        Save();
    }

    /// <summary>
    /// With isFromSave the index is left untouched and only re-applied, which pushes a loaded value
    /// to the engine and the label. Otherwise UP and DOWN step the index and out-of-range values
    /// wrap: terrain at 3 stepped UP becomes 4, then 0, giving Low. With NONE the index stays put
    /// but is still range-checked and applied.
    /// </summary>
    public void AdjustSetting(GraphicsSettingsElement button, GraphicsSettingsElement.UpOrDown upOrDown = GraphicsSettingsElement.UpOrDown.NONE, bool isFromSave = false)
    {
        switch (button.graphicsType)
        {
            case GraphicsSettingsType.FPS:
                if (!isFromSave)
                {
                    if (fps == 30)
                    {
                        fps = 60;
                    }
                    else if (fps == 60)
                    {
                        fps = 30;
                    }
                }
                button.label.text = ChangeFPS();
                break;
            case GraphicsSettingsType.Dust:
                if (!isFromSave)
                {
                    // Dust ignores upOrDown and only counts up; ChangeDust does the wrapping.
                    dustIndex++;
                }
                button.label.text = ChangeDust();
                break;
            case GraphicsSettingsType.Terrain:
                if (!isFromSave)
                {
                    if (upOrDown == GraphicsSettingsElement.UpOrDown.UP)
                    {
                        terrainIndex++;
                    }
                    else if (upOrDown == GraphicsSettingsElement.UpOrDown.DOWN)
                    {
                        terrainIndex--;
                    }
                    if (terrainIndex > terrainIndexMax)
                    {
                        terrainIndex = 0;
                    }
                    else if (terrainIndex < 0)
                    {
                        terrainIndex = terrainIndexMax;
                    }
                }
                button.label.text = ChangeTerrain();
                break;
            case GraphicsSettingsType.Shadows:
                if (!isFromSave)
                {
                    if (upOrDown == GraphicsSettingsElement.UpOrDown.UP)
                    {
                        shadowsIndex++;
                    }
                    else if (upOrDown == GraphicsSettingsElement.UpOrDown.DOWN)
                    {
                        shadowsIndex--;
                    }
                    if (shadowsIndex > shadowsIndexMax)
                    {
                        shadowsIndex = 0;
                    }
                    else if (shadowsIndex < 0)
                    {
                        shadowsIndex = shadowsIndexMax;
                    }
                }
                button.label.text = ChangeShadows();
                break;
            case GraphicsSettingsType.PostProcessing:
                break;
            case GraphicsSettingsType.Reflections:
                break;
            case GraphicsSettingsType.TextureSize:
                if (!isFromSave)
                {
                    if (upOrDown == GraphicsSettingsElement.UpOrDown.UP)
                    {
                        textureSizeIndex++;
                    }
                    else if (upOrDown == GraphicsSettingsElement.UpOrDown.DOWN)
                    {
                        textureSizeIndex--;
                    }
                    if (textureSizeIndex > textureSizeIndexMax)
                    {
                        textureSizeIndex = 0;
                    }
                    else if (textureSizeIndex < 0)
                    {
                        textureSizeIndex = textureSizeIndexMax;
                    }
                }
                button.label.text = ChangeTextureSize();
                break;
				case GraphicsSettingsType.Resolution:
				if (!isFromSave)
				{
					if (upOrDown == GraphicsSettingsElement.UpOrDown.UP)
					{
						resolutionIndex ++;
					}
					else if (upOrDown == GraphicsSettingsElement.UpOrDown.DOWN)
					{
						resolutionIndex --;
					}
					if (resolutionIndex > resolutionIndexMax)
					{
						resolutionIndex = 0;
					}
					else if (resolutionIndex < 0)
					{
						resolutionIndex = resolutionIndexMax;
					}
				}
				button.label.text = ChangeResolution();
				break;
        }
    }

    string ChangeFPS()
    {
        Application.targetFrameRate = fps;
		// vSync is turned off because Unity ignores targetFrameRate while vSyncCount is nonzero.
		QualitySettings.vSyncCount = 0;
        return fps.ToString();
    }

    string ChangeDust()
    {
        string returnstring = string.Empty;
        // Dust wraps here rather than in AdjustSetting, so 2 stepped to 3 comes back as 0.
        if (dustIndex > dustIndexMax)
        {
            dustIndex = 0;
        }
        switch (dustIndex)
        {
            case 0:

                break;
            case 1:

                break;
            case 2:

                break;
        }
        return returnstring;
    }

    string ChangeTerrain()
    {
        string returnstring = string.Empty;
        // An index outside 0 to 3 leaves the display mode as it was and the label empty.
        switch (terrainIndex)
        {
            case 0:
                LevelManager.Instance.typeOfLevelDisplay = LevelManager.TypeOfLevelDisplay.HighLowWithNoFill;
                returnstring = "Low";
                break;
            case 1:
                LevelManager.Instance.typeOfLevelDisplay = LevelManager.TypeOfLevelDisplay.HighLowWithLowFill;
                returnstring = "Med";
                break;
            case 2:
                LevelManager.Instance.typeOfLevelDisplay = LevelManager.TypeOfLevelDisplay.HighHighWithLowFill;
                returnstring = "High";
                break;
            case 3:
                LevelManager.Instance.typeOfLevelDisplay = LevelManager.TypeOfLevelDisplay.High;
                returnstring = "Max";
                break;
        }
        // The cells are rebuilt after the mode is set so that they use the new mode. This happens
        // on every call, including re-applies from save.
        GridBaker.Instance.ReinitializeCells();
        GridBaker.currentCell.TurnOffObjectives();
        return returnstring;
    }

    string ChangeShadows()
    {
        string returnstring = string.Empty;
        switch (shadowsIndex)
        {
            case 0:
                returnstring = "Off";
				// A shadow distance of 0 draws no shadows; 15 draws them out to 15 units from the
				// camera.
				QualitySettings.shadowDistance = 0;
                break;
            case 1:
                returnstring = "On";
				QualitySettings.shadowDistance = 15;
                break;
        }
        return returnstring;
    }

    string ChangeResolution()
    {
        string returnstring = string.Empty;
		// The target heights are 480, 720, 1080 and 2160. GetResolution caps each one at the
		// native size, and every mode is full screen.
		switch (resolutionIndex)
		{
			case 0:
				returnstring = "Low";
			int[] resolutiontemp = GetResolution(480);
			Debug.Log(returnstring + ": " + resolutiontemp[0] + "," + resolutiontemp[1]);
			Screen.SetResolution(resolutiontemp[0],resolutiontemp[1], true);
				break;
			case 1:
				returnstring = "Med";
			int[] resolutiontemp2 = GetResolution(720);
			Debug.Log(returnstring + ": " + resolutiontemp2[0] + "," + resolutiontemp2[1]);
			Screen.SetResolution(resolutiontemp2[0],resolutiontemp2[1], true);
				break;
			case 2:
				returnstring = "High";
			int[] resolutiontemp3 = GetResolution(1080);
			Debug.Log(returnstring + ": " + resolutiontemp3[0] + "," + resolutiontemp3[1]);
			Screen.SetResolution(resolutiontemp3[0],resolutiontemp3[1], true);
				break;
			case 3:
				returnstring = "Max";
			int[] resolutiontemp4 = GetResolution(2160);
			Debug.Log(returnstring + ": " + resolutiontemp4[0] + "," + resolutiontemp4[1]);
			Screen.SetResolution(resolutiontemp4[0],resolutiontemp4[1], true);
				break;
		}
		return returnstring;
    }

	/// <summary>
	/// Returns {width, height} for a target height, keeping the native aspect ratio with the longer
	/// native side as width. From native 1920x1080, a target of 720 gives ar 1.777..., so (int)(720
	/// * 1.777...) = 1280 and the result is 1280x720. A target of 1080 or 2160 is at or above 1080
	/// and returns 1920x1080 unchanged. A 1080x1920 portrait screen has its sides swapped first and
	/// gives the same results.
	/// </summary>
	int[] GetResolution(int newHeight)
	{
		Resolution r = nativeRes;
		float ar = 0;
		int nativeWidth = 0;
		int nativeHeight = 0;
		if (r.width > r.height)
		{
			ar = ((float)r.width/(float)r.height);
			nativeWidth = r.width;
			nativeHeight = r.height;
			Debug.Log("ScreenRatio width bigger " + nativeWidth);
		}
		else
		{
			ar = ((float)r.height/(float)r.width);
			nativeHeight = r.width;
			nativeWidth = r.height;
			Debug.Log("ScreenRatio height bigger " + nativeHeight);
		}

		if (newHeight >= nativeHeight)
		{
			return new int[2]{nativeWidth, nativeHeight};
		}

		return new int[2]{(int)(newHeight * ar), newHeight};
	}

    string ChangeTextureSize()
    {
        string returnstring = string.Empty;
        switch (textureSizeIndex)
        {
            case 0:
                returnstring = "Low";
				// masterTextureLimit drops that many mip levels from every texture, so 3 renders
				// textures at one eighth of full size and 0 at full size.
				QualitySettings.masterTextureLimit = 3;
                break;
            case 1:
                returnstring = "Med";
				QualitySettings.masterTextureLimit = 2;
                break;
            case 2:
                returnstring = "High";
				QualitySettings.masterTextureLimit = 1;
                break;
            case 3:
                returnstring = "Max";
				QualitySettings.masterTextureLimit = 0;
                break;
        }
        return returnstring;
    }

    public void Save()
    {
        SaveManager.SaveTextureDetail(textureSizeIndex);
		SaveManager.SaveResolutionDetail(resolutionIndex);
        SaveManager.SaveShadowDetail(shadowsIndex);
        SaveManager.SaveTerrainDetail(terrainIndex);
        SaveManager.SaveFPS(fps);
		// Clears vSync again, as ChangeFPS does, so the frame-rate target stays in force.
		QualitySettings.vSyncCount = 0;
    }
}
