using System;
using QUARORIO.Rip.Service;
using Xunit;

namespace QUARORIO.Tests
{
    // The RIP service's server calls SetUp, which starts the service behind its licence check; the
    // licence client's stand-in refuses, so the service does not start.
    public class RipServiceStartTests
    {
        [Fact]
        public void ServiceDoesNotStartWithoutLicence()
        {
            string folder = Environment.CurrentDirectory;
            try
            {
                using (var service = new QuarorioRipService())
                {
                    Assert.Throws<UnauthorizedAccessException>(() => service.SetUp());
                }
            }
            finally
            {
                Environment.CurrentDirectory = folder;
            }
        }
    }
}
