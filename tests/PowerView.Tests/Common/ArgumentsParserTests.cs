/*
 * Tests ArgumentsParser's command-line parsing: switches written with -, -- or /, values separated
 * by a space, : or =, and quoted values.
 */
using Elsalix.PowerView.Common;
using Xunit;

namespace PowerView.Tests.Common
{
    public class ArgumentsParserTests
    {
        [Fact]
        public void ParsesEveryParameterForm()
        {
            // Parameter names ignore case, the first value given for a name wins, a stray value is
            // dropped, and a switch with no value reads as "true".
            var args = new ArgumentsParser(new[]
            {
                "-file", "'rec.pqd'", "--debug", "/port:\"COM3\"", "/Mode=fast", "-mode", "slow", "stray"
            });
            Assert.Equal("rec.pqd", args["file"]);
            Assert.Equal("true", args["debug"]);
            Assert.Equal("COM3", args["port"]);
            // Names ignore case and the first value wins; a value with no parameter is dropped.
            Assert.Equal("fast", args["MODE"]);
            Assert.Null(args["stray"]);
        }

        [Fact]
        public void LastSwitchWithoutValueIsTrue()
        {
            // The parameter value is split at its first colon only, so /a:b:c gives b:c; a final
            // switch with no value reads as "true".
            Assert.Equal("true", new ArgumentsParser(new[] { "/a:b:c", "-silent" })["silent"]);
            Assert.Equal("b:c", new ArgumentsParser(new[] { "/a:b:c" })["a"]);
        }

        [Fact]
        public void DrivePathAfterSwitchIsItsValue()
        {
            // A value starting with a drive letter and colon is taken as the value of -file, not
            // as a new switch.
            Assert.Equal(@"C:\records\rec.pqd", new ArgumentsParser(new[] { "-file", @"C:\records\rec.pqd" })["file"]);
        }
    }
}
