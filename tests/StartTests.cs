using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace Dropresize.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartLoadsIconTextsAndChoicesAndStaysOpenWithoutFolders()
        {
            Dropresize form = FormHost.Start(FormHost.NewFolder());
            try
            {
                Assert.NotNull(form.Icon);
                Assert.Equal(FormHost.Get<Icon>(form, "icoSysTray_a"), form.Icon);
                Assert.Equal(LangUtil.Instance.getString("butAdd"), FormHost.Get<Button>(form, "butAdd").Text);
                Assert.Equal("Add", FormHost.Get<Button>(form, "butAdd").Text);
                Assert.Equal(4, FormHost.Get<ComboBox>(form, "cmbResizeType").Items.Count);
                Assert.Equal(3, FormHost.Get<ComboBox>(form, "cmbResizeMethod").Items.Count);
                Assert.True(form.Visible);
            }
            finally
            {
                FormHost.Stop(form);
            }
        }
    }
}
