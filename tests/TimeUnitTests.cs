/*
 * Checks TimeUnitHandler conversions between microseconds and the chosen display unit.
 */
using System.Globalization;
using System.Threading;
using Xunit;

namespace Roboocyte2Plus.Tests
{
    public class TimeUnitTests
    {
        [Fact]
        public void DisplayStringsAndValuesFollowTheChosenUnit()
        {
            // Invariant culture fixes '.' as the decimal separator that the seconds string is
            // compared against.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            var ms = new TimeUnitHandler(TimeUnitHandler.GetFactorFromUnitString("ms"));
            var s = new TimeUnitHandler(TimeUnitHandler.GetFactorFromUnitString("s"));
            var min = new TimeUnitHandler(TimeUnitHandler.GetFactorFromUnitString("min"));
            // 1500600 µs is 1500.6 ms, shown as 1501; in seconds it is 1.5006, shown as 1.501;
            // 125000000 µs is 125 s, shown as 2:05 and valued as 2.
            Assert.Equal("1501", ms.GetDisplayStringMuSec(1500600));
            Assert.Equal("1.501", s.GetDisplayStringMuSec(1500600));
            Assert.Equal("2:05", min.GetDisplayStringMuSec(125000000));
            Assert.Equal(2, min.GetValueFromMuSec(125000000));
            // 3000000 µs is 3000 ms; dividing by 1000 gives 3, which the seconds handler turns
            // back into 3000000 µs.
            Assert.Equal(3000000, s.GetValueInMuSec(ms.GetValueFromMuSec(3000000) / 1000));
            Assert.Equal("min", min.GetDisplayUnitString());
        }

        [Fact]
        public void AnUnknownUnitConvertsToNothing()
        {
            var none = new TimeUnitHandler(TimeUnitHandler.GetFactorFromUnitString("h"));
            Assert.Equal("", none.GetDisplayStringMuSec(1000));
            Assert.Equal(0, none.GetValueInMuSec(5));
        }
    }
}
