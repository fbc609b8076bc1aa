/*
 * Checks COptionFile, the key-value store behind the .calData settings: typed reads with defaults,
 * deletion, and saving to a key-sorted, tab-separated file in code page 932 that reads back.
 */
using System;
using System.IO;
using HeartyAiCalibration;
using Xunit;

namespace HeartyAiCalibration.Tests
{
    public class OptionFileTests
    {
        [Fact]
        public void TypedValuesAndDefaults()
        {
            COptionFile of = new COptionFile();
            of.SetValue("On", true);
            of.SetValue("Off", false);
            of.SetValue("Text", "abc");
            of.SetValue("Number", 42);

            Assert.True(of.GetValue("On", false));
            Assert.False(of.GetValue("Off", true));
            // A string that is not a boolean reads as the default given for bool, as both "Text"
            // reads show, while reading it as int throws FormatException.
            Assert.True(of.GetValue("Text", true));
            Assert.False(of.GetValue("Text", false));
            Assert.Equal(42, of.GetValue("Number", 0));
            Assert.Equal("abc", of.GetValue("Text", ""));
            Assert.Throws<FormatException>(() => of.GetValue("Text", 0));

            // Missing keys give the default for every type.
            Assert.Equal("def", of.GetValue("Missing", "def"));
            Assert.Equal(7, of.GetValue("Missing", 7));
            Assert.True(of.GetValue("Missing", true));

            of.DeleteData("Number");
            // After DeleteData the key counts as missing.
            Assert.Equal(0, of.GetValue("Number", 0));
        }

        [Fact]
        public void EmptyStoreHasNoKeys()
        {
            // An empty store gives null, not an empty array.
            Assert.Null(new COptionFile().GetAllKeys());
        }

        [Fact]
        public void SaveSortsByKeyAndReadsBack()
        {
            string fn = Path.GetTempFileName();
            try
            {
                COptionFile of = new COptionFile();
                of.SetValue("b", "二");
                of.SetValue("a", "一");
                of.Save(fn);
                // Lines come out in key order, not insertion order, one key, tab, value each, in
                // Shift-JIS.
                Assert.Equal(new[] { "a\t一", "b\t二" }, File.ReadAllLines(fn, System.Text.Encoding.GetEncoding(932)));

                COptionFile read = new COptionFile();
                read.LoadFile(fn);
                Assert.Equal(new[] { "a", "b" }, read.GetAllKeys());
                Assert.Equal("二", read.GetValue("b", ""));
            }
            finally
            {
                File.Delete(fn);
            }
        }
    }
}
