/*
 * Keeps settings in a hashtable that is seeded from a key/value default table and overlaid by app
 * elements with key and value attributes, read from an XML file beside the executable. Read
 * rebuilds the table from the defaults and then the file. Write rewrites the whole file from the
 * table, and SetValue calls it after each change while AutoWrite is on. The typed getters fall
 * back to a caller's default when a key is missing.
 */
using System;
using System.IO;
using System.Security;
using System.Xml;
using System.Collections;
using System.Windows.Forms;

public class Settings
    {
    public sealed class ControlChars
        {
        public const char Back = '\b';
        public const char Cr = '\r';
        public const string CrLf = "\r\n";
        public const char FormFeed = '\f';
        public const char Lf = '\n';
        public const string NewLine = "\r\n";
        public const char NullChar = '\0';
        public const char Quote = '"';
        public const char Tab = '\t';
        public const string DoubleTab = "\t\t";
        public const char VerticalTab = '\v';
        }

    /// <summary>
    /// Rows of {key, value}; this stays an empty 0-by-2 table when the parameterless constructor is
    /// used.
    /// </summary>
    private string[,] _defaultValues = new string[0, 2];
    private Hashtable _list = new Hashtable();

    private string _filePath = "";
    private bool _autoWrite = true;
    public bool AutoWrite
        {
        set
            {
            _autoWrite = value;
            }
        get
            {
            return _autoWrite;
            }
        }

    /// <summary>
    /// Changing the path does not reload anything; call Read afterwards to load from the new file.
    /// </summary>
    public string FilePath
        {
        set
            {
            _filePath = value;
            }
        get
            {
            return _filePath;
            }
        }

    /// <summary>
    /// The file name joins the executable's folder, the product name and "_Conf.xml", so a product
    /// named Reader uses Reader_Conf.xml.
    /// </summary>
    public Settings()
        {
        _filePath = GetFilePath() + "\\" + Application.ProductName + "_Conf.xml";
        Read();
        }

    public Settings(string[,] defaultValues)
        {
        _defaultValues = defaultValues;
        _filePath = GetFilePath() + "\\" + Application.ProductName + "_Conf.xml";
        Read();
        }

    public void SetValue(string key, object value)
        {
        this._list[key] = value;
        if (_autoWrite == true)
            {
            Write();
            }
        }

    //default: gibt default Wert raus wenn kein Wert vorhanden ist
    public string GetString(string key, string _default)
        {
        object vAssoc = this._list[key];
        if (vAssoc == null)
            {
            return _default;
            }
        return vAssoc.ToString();
        }

    /// <summary>
    /// A missing key passes the default through as text; an empty value also gives the default, and
    /// non-numeric text throws FormatException.
    /// </summary>
    public int GetInt(string key, int _default)
        {
        string res = GetString(key, _default.ToString());
        if (string.IsNullOrEmpty(res))
            {
            return _default;
            }
        return Convert.ToInt32(res);
        }

    /// <summary>
    /// Accepts "True" or "False" in any case; other text throws FormatException.
    /// </summary>
    public bool GetBool(string key, bool _default)
        {
        string res = GetString(key, "");
        if (string.IsNullOrEmpty(res))
            {
            return _default;
            }
        return Convert.ToBoolean(res);
        }

    public void Read()
        {
        // Clearing first means keys that are missing from both the defaults and the file are
        // dropped, and file entries replace defaults with the same key.
        this._list.Clear();
        int index = 0;
        for (index = 0; index <= _defaultValues.GetLength(0) - 1; index++)
            {
            this._list[_defaultValues[index, 0]] = _defaultValues[index, 1];
            }

        if (File.Exists(_filePath) == true)
            {
            XmlTextReader reader = new XmlTextReader(_filePath);
            reader.XmlResolver = null;
            while (reader.Read())
                {
                if (reader.NodeType == XmlNodeType.Element && reader.Name == "app")
                    {
                    // An element without a value attribute stores null, which GetString treats as
                    // missing; an element without a key attribute makes the Hashtable throw
                    // ArgumentNullException.
                    this._list[reader.GetAttribute("key")] = reader.GetAttribute("value");
                    }
                }

            reader.Close();
            }
        }

    public void Write()
        {
        StreamWriter stream = File.CreateText(_filePath);

        stream.WriteLine("<configuration>");
        stream.WriteLine("\t<appSettings>");

        IDictionaryEnumerator enumerator = _list.GetEnumerator();
        while (enumerator.MoveNext())
            {
            // SecurityElement.Escape writes &, <, >, and quote characters as entities, which
            // XmlTextReader turns back on Read; entries come out in Hashtable order, not insertion
            // order.
            stream.WriteLine("\t\t<app key=\"{0}\" value=\"{1}\" />", SecurityElement.Escape(enumerator.Key.ToString()),
                SecurityElement.Escape(Convert.ToString(enumerator.Value)));
            }
        stream.WriteLine("\t</appSettings>");
        stream.WriteLine("</configuration>");
        stream.Close();
        }

    /// <summary>
    /// After the delete only the defaults stay in memory, and the file reappears at the next Write.
    /// File.Delete does not throw for a missing file, and other errors are swallowed before Read,
    /// so the table stays as it was.
    /// </summary>
    public void RestoreDefaults()
        {
        try
            {
            File.Delete(FilePath);
            Read();
            }
        catch (Exception)
            {
            }
        }

    private string GetFilePath()
        {
        return Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
        }
    }
