// Jobs of issue 6: the start, signing in and signing up.
using CyveTix.ViewModels;
using Xunit;

namespace Galravex.Tests
{
    public class SignInTests
    {
        [Fact]
        public void StartsAtSignInThenAtHomeOnceSignedIn()
        {
            using (var run = new AppRun())
            {
                Assert.IsType<LoginViewModel>(run.ViewModel);
                run.SignIn("sam@example.edu");
                Assert.IsType<HomeViewModel>(run.ViewModel);
                StandIn.Droid.Phone.Stop();
                run.Start();
                Assert.Contains("HomeView", run.Screen);
            }
        }
    }
}
