/// <summary>
/// Exposes one static Settings object, created once from the SettingDefaults.Values table.
/// </summary>
public class Ini 
{
    public static Settings Settings 
    {
        get
        {
            return Ini._settings;
        }
    }

    static private Settings _settings = new Settings(SettingDefaults.Values);

	private Ini()
	{
	}
}
