using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;

namespace QuadeRio.Tests
{
    [TestFixture, Apartment(ApartmentState.STA)]
    public class WizardTests
    {
        [Test]
        public void StartsInDemoModeWithTheDemoTitleAndTheDriveTree()
        {
            Dialogs.Start();
            using (Wizard wizard = new Wizard())
            {
                wizard.Show();
                TreeView tree = (TreeView)Dialogs.Field(wizard, "treeView1");
                Assert.IsTrue(Dialogs.Until(() => tree.Nodes.Count > 0));
                Assert.AreEqual(Bootstrap.StringLookup.Get(13008), wizard.Text);
                Assert.IsTrue((bool)Dialogs.Field(wizard, "blDemo"));
                Assert.AreEqual("Desktop", tree.Nodes[0].Nodes[0].Text);
                wizard.Close();
            }
        }
    }
}
