/*
 * Builds a language file from the default texts, edits it by hand and loads it, then checks the
 * texts both through getString and on the buttons of a started form: a changed text replaces the
 * default, a doubled key keeps loading, and a key taken out shows as the key itself.
 */
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace Dropresize.Tests
{
    public class LangTests
    {
        [Fact]
        public void LangFileReplacesTextsAndAMissingTextShowsItsKey()
        {
            string work = FormHost.NewFolder(), lang = Path.Combine(work, "lang.xml");
            // An empty file name sets the default texts, so saveDefaultToFile writes every key
            // with its default value.
            LangUtil.Instance.LanguageFile = "";
            LangUtil.Instance.saveDefaultToFile(lang);
            XmlDocument doc = new XmlDocument();
            doc.Load(lang);
            XmlElement add = (XmlElement)doc.SelectSingleNode("//resource[@key='butAdd']");
            add.SetAttribute("value", "Ajouter");
            // a key given twice: the texts after it still load
            add.ParentNode.InsertAfter(add.Clone(), add);
            XmlNode removed = doc.SelectSingleNode("//resource[@key='butRemove']");
            removed.ParentNode.RemoveChild(removed);
            doc.Save(lang);

            LangUtil.Instance.LanguageFile = lang;
            Assert.Equal("Ajouter", LangUtil.Instance.getString("butAdd"));
            // A key left untouched keeps the default text that saveDefaultToFile wrote for it.
            Assert.Equal("Move Up", LangUtil.Instance.getString("butMoveUp"));

            Dropresize form = FormHost.Start(work);
            try
            {
                Assert.Equal("Ajouter", FormHost.Get<Button>(form, "butAdd").Text);
                Assert.Equal("butRemove", FormHost.Get<Button>(form, "butRemove").Text);
            }
            finally
            {
                FormHost.Stop(form);
                // Resets to the default texts so later tests, such as the one that expects "Add",
                // are not left with this file.
                LangUtil.Instance.LanguageFile = "";
            }
        }
    }
}
