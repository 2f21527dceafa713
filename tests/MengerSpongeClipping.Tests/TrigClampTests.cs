using Xunit;

namespace MengerSpongeClipping.Tests
{
    public class TrigClampTests
    {
        [Theory]
        [InlineData(450, 90)]
        [InlineData(-450, -90)]
        [InlineData(360, 360)]
        [InlineData(-360, -360)]
        public void WrapsPastEitherEndAndKeepsWhatIsWithin(double value, double expected)
        {
            // Past a bound the value wraps by 360 (450 becomes 90); bounds themselves stay.
            Assert.Equal(expected, value.TrigClamp(-360, 360));
        }
    }
}
