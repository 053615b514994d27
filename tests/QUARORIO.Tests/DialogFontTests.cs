using System.Windows.Forms;
using QUARORIO.CP.Dialogs;
using Xunit;

namespace QUARORIO.Tests
{
    // System > Manage remote sites > Add opens DefineRemoteSiteDlg (a QuarorioPersistentForm); closing it disposes it,
    // and its error visualizer then disposes the font it took at construction: that must be its own (from its
    // resources), not the shared default font that every later form measures its text with.
    public class DialogFontTests
    {
        [Fact]
        public void ClosingTheRemoteSiteDialogLeavesTheNextFormUsable()
        {
            var productInfo = new QUARORIO.CPTools.ProductInfo.ProductInfo();
            productInfo.BeginInit(false);
            try
            {
                productInfo.EndInit();
                new DefineRemoteSiteDlg(productInfo, null).Dispose();

                using (var next = new Form())
                {
                    Assert.True(TextRenderer.MeasureText("Cancel", next.Font).Width > 0);
                }
            }
            finally
            {
                productInfo.CleanUp();
            }
        }
    }
}
