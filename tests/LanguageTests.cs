/*
 * Tests that a language chosen in the admin GUI is written to the settings file and switches the
 * resource texts, and that only cultures with texts count as valid.
 */
using System.Globalization;
using SolneDor.Base;
using SolneDor.TextResources;
using SolneDor.UpdateServer;
using SolneDor.UpdateServerAdministration;
using Xunit;

namespace SolneDor.Tests
{
    public class LanguageTests
    {
        [Fact]
        public void ChosenLanguageIsStoredAndUsedForTheTexts()
        {
            Assert.NotNull(TestServer.Server);
            using (var gui = new AdminGui())
            using (var dialog = new LanguageDialog())
            {
                // The finally block restores the dialog's default culture, so later tests see
                // English texts again.
                try
                {
                    dialog.Culture = new CultureInfo("de-DE");
                    gui.ChangeLanguage(dialog.Culture);
                    // Reloaded from file to prove the choice was stored, not just held in memory.
                    AdminGUISetting.Conf = AdminGUISetting.Load();
                    // "de-DE" is stored as the neutral culture "de".
                    Assert.Equal("de", AdminGUISetting.Conf.Culture.Name);
                    Assert.Equal("Bereit", new ClientStateProvider().Get(new ClientInformation(), out _));
                    Assert.Equal("Abbrechen", Resource1.ButtonCancel);
                    Assert.Equal("&Datei", gui.MainMenuStrip.Items[0].Text);
                    using (var rename = new RenameGroupDialog(string.Empty))
                        Assert.Equal("Gruppe umbenennen", rename.Text);
                }
                finally
                {
                    gui.ChangeLanguage(new LanguageDialog().Culture);
                }
            }
            AdminGUISetting.Conf = AdminGUISetting.Load();
            // After the reset the stored LCID is -1, which yields no culture.
            Assert.Equal(-1, AdminGUISetting.Conf.LCID);
            Assert.Null(AdminGUISetting.Conf.Culture);
            // A new setting (no file yet) has LCID 0: no language either.
            Assert.Null(AdminGUISetting.CreateDefault().Culture);
            // With no language chosen the state text falls back to English.
            Assert.Equal("Idle", new ClientStateProvider().Get(new ClientInformation(), out _));
        }

        [Fact]
        public void LanguagesWithoutTextsAreNotOffered()
        {
            Assert.All(LocalizationHelper.AllCultures, culture => Assert.True(LocalizationHelper.IsValidCulture(culture)));
            // French has no texts, so it is rejected.
            Assert.False(LocalizationHelper.IsValidCulture(new CultureInfo("fr")));
        }
    }
}
