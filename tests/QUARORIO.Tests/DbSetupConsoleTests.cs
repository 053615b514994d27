using DbSetup.Cmd;
using Xunit;

namespace QUARORIO.Tests
{
    // DbSetup with arguments runs its console (SetupKernel.cs.cs); the exit code tells the installer the result.
    [Collection("DbSetup")]
    public class DbSetupConsoleTests
    {
        [Fact]
        public void HelpExitsWithZeroAndTwoCommandsAreRefused()
        {
            Assert.Equal(0, new SetupConsole().Run(new[] { "-h" }));
            Assert.Equal(-1, new SetupConsole().Run(new[] { "show", "silent" }));
            Assert.Equal(-1, new SetupConsole().Run(new[] { "-nosuchoption" }));
        }
    }
}
