/*
 * Checks the settings store: defaults given as a two-column key/value array, an XML file of app
 * entries that overrides them, typed getters with fallbacks, writing back on SetValue, and
 * restoring defaults. Each test uses its own temp path, often deleted first so that Read starts
 * without a file.
 */
extern alias multipen;
using System;
using System.IO;
using Xunit;
using Settings = multipen::Settings;

namespace MultiPen.Tests
{
    public class SettingsTests
    {
        static readonly string[,] Defaults = { { "Firma", "Example Company Ltd" }, { "Sound", "true" } };

        /// <summary>
        /// FilePath is assigned before Read so the values come from the test's own file.
        /// </summary>
        static Settings Open(string file)
        {
            var s = new Settings(Defaults) { FilePath = file };
            s.Read();
            return s;
        }

        [Fact]
        public void DefaultsApplyAndTheFileOverridesThem()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "<configuration><appSettings><app key=\"Firma\" value=\"Pen GmbH\" /></appSettings></configuration>");
            var s = Open(file);
            Assert.Equal("Pen GmbH", s.GetString("Firma", ""));
            // Sound is absent from the file, so the default "true" shows through instead of the
            // fallback false.
            Assert.True(s.GetBool("Sound", false));
            Assert.Equal("fallback", s.GetString("Missing", "fallback"));
        }

        [Fact]
        public void SetValueWritesTheFileAndANewReadGetsItBack()
        {
            string file = Path.GetTempFileName();
            File.Delete(file);
            // A new Settings object for each read shows that SetValue reached the file, with
            // AutoWrite left at its starting value.
            Open(file).SetValue("TimeOut", 250);
            Assert.Equal(250, Open(file).GetInt("TimeOut", 1));
            // Quotes, an ampersand and angle brackets must come back unchanged after passing
            // through the XML file.
            Open(file).SetValue("Remark", "\"a\" & <b>");
            Assert.Equal("\"a\" & <b>", Open(file).GetString("Remark", ""));
        }

        [Fact]
        public void WithoutDefaultsTheFileBesideTheExeIsRead()
        {
            var s = new Settings();
            Assert.EndsWith("_Conf.xml", s.FilePath);
            Assert.Equal("none", s.GetString("Firma", "none"));
        }

        [Fact]
        public void GetIntAndGetBoolFallBackOnMissingAndThrowOnBadValues()
        {
            string file = Path.GetTempFileName();
            File.Delete(file);
            var s = Open(file);
            // AutoWrite is switched off before the SetValue calls below; the checks only concern
            // how the getters treat the stored text.
            s.AutoWrite = false;
            Assert.Equal(7, s.GetInt("Nothing", 7));
            Assert.True(s.GetBool("Nothing", true));
            s.SetValue("Empty", "");
            Assert.False(s.GetBool("Empty", false));
            s.SetValue("Bad", "abc");
            // Unparsable text throws FormatException instead of returning the fallback; in this
            // test only a missing key falls back.
            Assert.Throws<FormatException>(() => s.GetInt("Bad", 1));
            Assert.Throws<FormatException>(() => s.GetBool("Bad", true));
        }

        [Fact]
        public void RestoreDefaultsDeletesTheFileAndRereadsDefaults()
        {
            string file = Path.GetTempFileName();
            File.Delete(file);
            var s = Open(file);
            s.SetValue("Firma", "Other");
            s.RestoreDefaults();
            Assert.False(File.Exists(file));
            Assert.Equal("Example Company Ltd", s.GetString("Firma", ""));
        }
    }
}
