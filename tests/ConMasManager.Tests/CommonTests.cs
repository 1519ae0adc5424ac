using ConMasManager.Models;
using Xunit;

namespace ConMasManager.Tests
{
    /// <summary>Rules of ConMasManager.Models.Common that the screens rest on.</summary>
    public class CommonTests
    {
        [Theory]
        [InlineData("user01", "user01")]
        [InlineData(@"DOMAIN\user01", "user01")]
        public void UserIdIsTheNameWithoutDomain(string identityName, string userId)
        {
            Assert.Equal(userId, Common.GetUserID(identityName));
        }

        [Theory]
        [InlineData("", "", null)]
        [InlineData("2024/01/31", "09:30", null)]
        [InlineData("", "09:30", Common.InvalidDateTimeFormats.DateIsEmpty)]
        [InlineData("2024/01/31", "", Common.InvalidDateTimeFormats.TimeIsEmpty)]
        [InlineData("2024/02/30", "09:30", Common.InvalidDateTimeFormats.InvalidFormat)]
        public void DateTimePairIsChecked(string date, string time, Common.InvalidDateTimeFormats? expected)
        {
            Assert.Equal(expected, Common.ReturnInvalidDateTimeFormats(date, time));
        }
    }
}
