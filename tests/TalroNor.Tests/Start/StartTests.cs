/*
 * Starts the app with no session and checks that Landing comes first with sign-in and join
 * buttons. It also checks that SIGN IN leads to Login with its email and password entries.
 */
using Xunit;

namespace TalroNor.Tests.Start
{
    public class StartTests
    {
        [Fact]
        public void The_app_starts_at_Landing_and_SIGN_IN_opens_Login()
        {
            var phone = Phone.Open();
            try
            {
                var landing = phone.Run("show");
                Assert.Contains("== Page Landing", landing);
                Assert.Contains("Button: SIGN IN", landing);
                Assert.Contains("Button: JOIN NOW", landing);

                var login = phone.Run("tap SIGN IN");
                Assert.Contains("== Page Login", login);
                Assert.Contains("Entry Email Address:", login);
                Assert.Contains("Entry Password:", login);
            }
            finally { phone.Stop(); }
        }
    }
}
