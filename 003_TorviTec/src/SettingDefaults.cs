public class SettingKeys
    {
    public const string Firma = "Firma";
    }

/// <summary>
/// Rows are {key, value}; entries in the XML file override them.
/// </summary>
public class SettingDefaults
    {
    public SettingDefaults()
        {
        }

    //key/value rein... dieser Defaultwert ist dann gesetzt wenn die Ini nicht auf die values zugreifen kann!

    public static string[,] Values = new string[,]
    {
            {SettingKeys.Firma,
            "Example Company Ltd"
			},
            };
    }
