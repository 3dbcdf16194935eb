/*
 * Checks that the ribbon button opens a panel titled for the default provider with its account
 * tree, that a second click leaves one panel open, and that the button image changes on opening
 * and again after closing.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Ralratix.AcctAddIn.Tests
{
    public class StartTests
    {
        [Fact]
        public void RibbonButtonOpensOnePanelNamingProviderAndSwitchesLoginIcon()
        {
            using (AddInHarness h = new AddInHarness())
            {
                Image loggedOut = h.Button.Image;
                frmMain panel = h.OpenPanel();

                Assert.Equal("*会计精灵 -- 模拟数据", panel.Text);
                Assert.NotSame(loggedOut, h.Button.Image);
                Assert.NotNull(AddInHarness.FindNode(h.Ctl<TreeViewMS>("tvAcct").Nodes, "1002010101"));

                Image loggedIn = h.Button.Image;
                h.Button.PerformClick();
                Assert.Single(Application.OpenForms.OfType<frmMain>());

                // Closing must dispose the panel and change the image again.
                Ui.Run(() => panel.Close());
                Assert.True(panel.IsDisposed);
                Assert.NotSame(loggedIn, h.Button.Image);
            }
        }
    }
}
