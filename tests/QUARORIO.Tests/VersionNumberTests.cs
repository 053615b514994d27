/*
 * Checks VersionNumber parsing and ordering: versions compare part by part as numbers. A string
 * must have exactly four numeric parts to give a version, otherwise Create returns null. Increment
 * raises the last part, while Decrement throws.
 */
using System;
using DbSetup;
using Xunit;

namespace QUARORIO.Tests
{
    // DbSetup decides which update steps a database needs by comparing its version with each step's.
    public class VersionNumberTests
    {
        [Fact]
        public void VersionsCompareNumericallyPartByPart()
        {
            Assert.True(VersionNumber.Create("5.10.0.1") > VersionNumber.Create("5.9.3.12"));
            // A shorter version is smaller than the same version written with trailing zeros.
            Assert.True(new VersionNumber("1.2") < new VersionNumber("1.2.0.0"));
            Assert.True(VersionNumber.CreateFromVariable("GMGVAR(5.7.3.10)") == new VersionNumber(new[] { 5, 7, 3, 10 }));
            // A null version compares below every real version.
            Assert.True(null < VersionNumber.Create("0.0.0.1"));
        }

        [Fact]
        public void OnlyFourNumericPartsMakeAVersion()
        {
            Assert.Null(VersionNumber.Create("5.7.3"));
            Assert.Null(VersionNumber.Create("5.7.x.1"));
            // Increment raises the last part: 10 becomes 11.
            Assert.Equal("5.7.3.11", VersionNumber.Create("5.7.3.10").Increment().ToString());
            Assert.Throws<NotSupportedException>(() => VersionNumber.Create("5.7.3.1").Decrement());
        }
    }
}
