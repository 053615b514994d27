using System;
using System.Windows.Forms;
using CPTools.Pools.Pools;
using QUARORIO.CP.Dialogs;
using QUARORIO.CP.SystemImpl;
using Xunit;

namespace QUARORIO.Tests
{
    // The database page's add commands for standards and spot colours (pools on a DbSetup database) and the
    // standard and spot colour dialogs' pages they open.
    [Collection("DbSetup")]
    public class MediaTests : IDisposable
    {
        private readonly DbSetupDatabase _database = new DbSetupDatabase("m");
        private readonly CPSystemDB _db;
        private readonly CaliContainerPool _caliSets;

        public MediaTests()
        {
            _db = new CPSystemDB(_database.ConnectionString);
            _caliSets = new CaliContainerPool(_db);
        }

        public void Dispose()
        {
            _database.Dispose();
        }

        [Fact]
        public void NewStandardHasTheDetailTheStandardDialogTakesOut()
        {
            StandardPool pool = new StandardPool(new StandardPoolEnvironment(_db, _caliSets, null));
            QUARORIO.CP.Standard.Standard standard = pool.CreateStandard();
            Assert.NotNull(standard.GetFirstDetail());
            Assert.Equal(standard.ID, standard.GetFirstDetail().ParentID);
        }

        [Fact]
        public void NewSpotColourHasADetailForTheSpotColourDialog()
        {
            SpotColorPool pool = new SpotColorPool(new SpotColorPoolEnvironment(_db, null, null) { CaliContainerPool = _caliSets }, false);
            QUARORIO.CP.SpotColors.SpotColor spotColor = pool.CreateSpotColor();
            Assert.Single(spotColor.GetDetails());
            Assert.NotNull(spotColor.GetFirstDetail().GetCaliContainerCollection(_caliSets));
        }

        [Fact]
        public void DuplicateGetsACopyOfVersionThatDiffersFromItsSource()
        {
            string mask = QUARORIO.Localized.Resources.Properties.Resources.Main_CopyOfString;
            string copy = QUARORIO.CPTypes.Common.CPHelper.GetCopyOfString("V1", mask);
            Assert.Equal("Copy of V1", copy);
            Assert.Equal("Copy of (2) V1", QUARORIO.CPTypes.Common.CPHelper.GetCopyOfString(copy, mask));
        }

        [Fact]
        public void ProofControlPageOfTheStandardDialogIsBuilt()
        {
            using (QUARORIOStandardProofControlAddOnCtrl page = new QUARORIOStandardProofControlAddOnCtrl())
            {
                Assert.Single(page.Controls);
            }
        }

        [Fact]
        public void AddedPaperSizeIsOfferedToEveryPaper()
        {
            PaperPool pool = new PaperPool(_db, null, default(QUARORIO.BasicTypes.Types.LengthUnit));
            System.Collections.Generic.Dictionary<Guid, QUARORIO.CPTypes.PaperSettings.PaperSizeSettings> sizes = new System.Collections.Generic.Dictionary<Guid, QUARORIO.CPTypes.PaperSettings.PaperSizeSettings>();
            QUARORIO.CPTypes.PaperSettings.PaperSizeSettings size = new QUARORIO.CPTypes.PaperSettings.PaperSizeSettings(Guid.NewGuid(), "A4", false, 210, 297, Guid.Empty) { UserDefined = true };
            sizes[size.ID] = size;
            Assert.True(string.IsNullOrEmpty(pool.UpdatePaperSizes(new System.Collections.Generic.List<Guid>(), sizes)));
            // The paper dialog lists the sizes of no paper type: all of them.
            Assert.Contains(pool.GetPaperSizesArrayFilteredByPaperType(Guid.Empty), s => s.ID == size.ID);
        }

    }
}
