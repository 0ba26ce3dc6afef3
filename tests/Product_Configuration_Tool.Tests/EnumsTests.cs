/*
 * Checks language detection from a list of values and the mapping between room controller enum
 * members and their six-digit reference descriptions.
 */
using Product_Configuration_Tool.ClassesRessouces.Tools.LanguagesCompare;
using Xunit;

namespace Product_Configuration_Tool.Tests
{
    public class EnumsTests
    {
        [Fact]
        public void FirstMatchingValueGivesTheLanguage()
        {
            var projectLanguage = new ProjectLanguage();
            // The earliest value that resolves wins: "xyz" is skipped, and "Push 1" gives "en"
            // before "Poussoir" is reached.
            Assert.Equal("en", projectLanguage.DetermineLanguage(new[] { "xyz", "Push 1", "Poussoir" }));
            Assert.Equal(string.Empty, projectLanguage.DetermineLanguage(new[] { "xyz", "" }));
        }

        [Fact]
        public void FrenchIsTriedBeforeTheOtherLanguages()
        {
            Assert.Equal("fr", new ProjectLanguage().DetermineLanguage(new[] { "Simple Push" }));
        }

        [Fact]
        public void RoomControllerModelsAreTheReferenceDescriptions()
        {
            Assert.Equal("048412", EnumClass.GetEnumDescription(RoomControllerReference.RCIP_12));
            // Padding "48408" to six digits gives "048408". Matching is on descriptions, so the
            // member name RCIP_8 fails.
            Assert.True(EnumClass.IsValidDescription<RoomControllerReference>("48408".PadLeft(6, '0')));
            Assert.False(EnumClass.IsValidDescription<RoomControllerReference>("RCIP_8"));
        }
    }
}
