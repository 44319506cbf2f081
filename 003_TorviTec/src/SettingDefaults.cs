public class SettingKeys
    {
    public const string Key1 = "Firma";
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
            {SettingKeys.Key1,
            "Example Company Ltd"
			},
            };
    }
