/*
 * Checks ProgramInfo.AreTypesCompatible, which takes a source type, the entered value and a target
 * type. A string going into a bool field passes only for recognised words, so "ja", "Wahr" and "0"
 * pass while "y" fails. A string going into an int field must parse.
 */
using System;
using LannoVio.Entities;
using Xunit;

namespace Tests.SnapAddy
{
    /// <summary>
    /// The type rules the mapping editor uses to decide whether an entered value fits a field.
    /// </summary>
    public class ProgramInfoTests
    {
        [Theory]
        [InlineData("ja", true)]
        [InlineData("Wahr", true)]
        [InlineData("0", true)]
        [InlineData("y", false)]
        public void StringIntoBoolFieldNeedsAKnownBoolWord(string value, bool expected)
        {
            Assert.Equal(expected, ProgramInfo.AreTypesCompatible(typeof(string), value, typeof(bool)));
        }

        [Theory]
        [InlineData("42", true)]
        [InlineData("4x", false)]
        public void StringIntoNumberFieldMustParse(string value, bool expected)
        {
            Assert.Equal(expected, ProgramInfo.AreTypesCompatible(typeof(string), value, typeof(int)));
        }

        [Fact]
        public void SameTypeFitsAndMissingTypeDoesNot()
        {
            // The value here could not parse as int, yet the check passes, so equal types are
            // accepted without reading the value; a null source type fails.
            Assert.True(ProgramInfo.AreTypesCompatible(typeof(int), "not looked at", typeof(int)));
            Assert.False(ProgramInfo.AreTypesCompatible(null, "1", typeof(int)));
        }
    }
}
