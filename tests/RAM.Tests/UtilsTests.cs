using System.Collections.Generic;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RAM.Tests
{
    public class UtilsTests
    {
        [Fact]
        public void AppLabelTakesTheLanguageFileTextAndFallsBackToTheDefault()
        {
            Globals.ApplicationLabels = new Dictionary<string, string> { { "Known", "Line<line><parameter> of <parameter>" }, { "Empty", "" } };

            Assert.Equal("Line\n{0} of {1}", Utils.AppLabel("Default", "Known"));
            Assert.Equal("Default {0}", Utils.AppLabel("Default <parameter>", "Empty"));
            Assert.Equal("Default", Utils.AppLabel("Default", "Missing"));
        }

        [Fact]
        public void AppMessageShowsTheIdWhenTheLanguageFileHasNoText()
        {
            Globals.ApplicationMessages = new Dictionary<string, string> { { "1", "File <parameter> is open." }, { "2", "" } };

            Assert.Equal("File {0} is open.", Utils.AppMessage("1"));
            // Empty and unknown ids give the same fallback.
            Assert.Equal("Message [2]", Utils.AppMessage("2"));
            Assert.Equal("Message [999]", Utils.AppMessage("999"));
        }
    }
}
