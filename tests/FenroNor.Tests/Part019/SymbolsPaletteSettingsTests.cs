/*
 * Covers property values written to tool XML and read back, change tracking against save copies
 * for palette settings and folder items, defaults for corrupt or empty files, and saves that fail
 * on an unreadable settings zip. Several tests change shared singletons such as
 * SymbolsPaletteSettings.Instance and restore the field they touched in finally. HasChanges is
 * measured against the copy taken by MakeSaveCopy, so each of those tests takes the copy before
 * editing.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Autodesk.AutoCAD.ApplicationServices.Core;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig;
using FenroNor.PlantProjectConfig.Configs.VersionsRevisionsConfig;
using FenroNor.PlantToolsCommon;
using Xunit;
using V0 = FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig.V0;
using V1 = FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig.V1;

namespace FenroNor.Tests.Part019
{
    /// <summary>Symbol palette and revision settings as the palette and the project read them back.</summary>
    [Collection("PlantApplication")]
    public class SymbolsPaletteSettingsTests
    {
        [Fact]
        public void ADimensionStyleWrittenForAToolIsReadBackWithItsSuffixAndTextDirection()
        {
            // The dimension style is built and read while this document is open. Finally closes
            // the document without saving it.
            var document = Application.DocumentManager.Add(null);
            try
            {
                // Three non-default values, each of which must come back equal: the "<> mm"
                // suffix, text direction on, and Dimaltu 4.
                var style = new PropertyDimensionStyle("Iso") { Dimpost = "<> mm", Dimtxtdirection = true, Dimaltu = 4 };

                XElement xml = XElement.Parse(style.AsToolsXml());
                // The separator is written as a character but read as a number code; not at issue here.
                xml.Descendants("DimstyleTableRecord").Attributes("dimdsep").Remove();
                var read = new PropertyDimensionStyle(xml);

                Assert.Equal("<> mm", read.Dimpost);
                Assert.True(read.Dimtxtdirection);
                Assert.Equal(4, read.Dimaltu);
            }
            finally
            {
                document.CloseAndDiscard();
            }
        }

        [Fact]
        public void ATransparencyByLayerWrittenForAToolIsReadBackByLayer()
        {
            // ByLayer with a value of 0; only the mode is compared after reading.
            var written = new PropertyTransparency(PropertyTransparencySlider.TransparencyMode.ByLayer, 0);

            var read = new PropertyTransparency(XElement.Parse(written.AsToolsXml()));

            Assert.Equal(PropertyTransparencySlider.TransparencyMode.ByLayer, read.Mode);
        }

        [Fact]
        public void AnEditOfTheSharedPaletteSettingsAfterASaveCopyReachesThem()
        {
            SymbolsPaletteSettings settings = SymbolsPaletteSettings.Instance;
            bool kept = settings.ShowCustomClasses;
            settings.MakeSaveCopy();
            try
            {
                // The edit goes through a fresh read of Instance, while HasChanges is asked on the
                // earlier reference. Both must therefore reach the object whose save copy was
                // taken.
                SymbolsPaletteSettings.Instance.ShowCustomClasses = !kept;

                Assert.True(settings.HasChanges());
            }
            finally
            {
                // Restores the flag on the shared singleton so that later tests see the value it
                // had before.
                settings.ShowCustomClasses = kept;
            }
        }

        [Fact]
        public void ACorruptVersionsRevisionsFileGivesTheDefaultSchemes()
        {
            string folder = SettingsTestProject.Open();
            try
            {
                // An unclosed element replaces the file in the zip. The load falls back to
                // defaults instead of throwing, and the default configurations are not empty.
                new PTZipFileManager(folder).AddFileToZip(VersionsRevisionsSettings.FileName, "<Settings><Configurations>");

                Assert.NotEmpty(SettingsManager.Instance.VersionsRevisionsSettings.Configurations);
            }
            finally
            {
                SettingsTestProject.Close();
            }
        }

        [Fact]
        public void AProjectWithoutCategoriesGetsNoneWhenTheDefaultsFileHoldsNone()
        {
            // Both the EN and the DE machine-wide defaults files are overwritten with a version 2
            // file that holds no categories. Writing both keeps the result the same whichever file
            // is picked.
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                "FenroNor", "PlantTools", "PlantExpressTools");
            string[] files = { Path.Combine(folder, "DefaultSymbolsPaletteCategoriesEN.xml"),
                Path.Combine(folder, "DefaultSymbolsPaletteCategoriesDE.xml") };
            string[] kept = files.Select(f => File.Exists(f) ? File.ReadAllText(f) : null).ToArray();
            Directory.CreateDirectory(folder);
            foreach (string file in files)
                File.WriteAllText(file, "<Categories><SettingsVersion>2</SettingsVersion></Categories>");
            SettingsTestProject.Open();
            try
            {
                Assert.False(SettingsManager.Instance.SymbolsPaletteCategories.HasCategories);
            }
            finally
            {
                SettingsTestProject.Close();
                // Each file is restored from its captured text, or deleted if it did not exist
                // before.
                for (int i = 0; i < files.Length; i++)
                    if (kept[i] == null) File.Delete(files[i]); else File.WriteAllText(files[i], kept[i]);
            }
        }

        [Fact]
        public void CreatingAPaletteStateKeepsTheStoredShowHiddenSymbolsChoice()
        {
            var state = new SymbolsPaletteStateV3();
            bool kept = state.ShowHiddenSymbols;
            // The value is set on one instance and read on a new one, so it must be stored beyond
            // the instance. It is restored through the first instance in finally.
            state.ShowHiddenSymbols = true;
            try
            {
                Assert.True(new SymbolsPaletteStateV3().ShowHiddenSymbols);
            }
            finally
            {
                state.ShowHiddenSymbols = kept;
            }
        }

        [Fact]
        public void AFolderItemWithImagesAndAParentIsUnchangedAgainstItsSaveCopy()
        {
            // An item with both bitmaps, a loaded thumbnail and a parent folder. Comparing it with
            // its own save copy straight after MakeSaveCopy must return true.
            var item = new SymbolsPaletteCustomFolderItemObject(@"C:\Symbols\Pump.dwg")
            {
                Icon = new Bitmap(16, 16), ThumbNail = new Bitmap(64, 64), ThumbnailLoaded = true,
                Parent = new SymbolsPaletteCustomFolder { Name = "Symbols" }
            };

            item.MakeSaveCopy();

            Assert.True(item.Compare(item.SaveCopy));
        }

        [Fact]
        public void AChangeOfTheHiddenImageOpacityAloneIsAChangeOfThePaletteSettings()
        {
            SymbolsPaletteSettings settings = SymbolsPaletteSettings.Instance;
            double kept = settings.ClassHiddenImageOpacity;
            settings.MakeSaveCopy();
            try
            {
                // Only the opacity changes, by 0.2, and that alone must count as a change.
                settings.ClassHiddenImageOpacity = kept + 0.2;

                Assert.True(settings.HasChanges());
            }
            finally
            {
                settings.ClassHiddenImageOpacity = kept;
            }
        }

        [Fact]
        public void AnAddedCategoryOfTheFirstFormatThatCouldNotBeWrittenStaysAChange()
        {
            string folder = SettingsTestProject.Open();
            try
            {
                var categories = new V0.SymbolsPaletteCategories();
                // The save copy is taken before the category is added, so the addition is what
                // HasChanges measures.
                categories.MakeSaveCopy();
                categories.AddCategory(new V0.SymbolsPaletteCategory("Pumps"));

                // The save fails on the broken zip. The added category must still count as a
                // change afterwards instead of being treated as saved.
                SaveWithAnUnreadableSettingsZip(folder, categories.Save);

                Assert.True(categories.HasChanges());
            }
            finally
            {
                SettingsTestProject.Close();
            }
        }

        [Fact]
        public void AnAddedCategoryOfTheSecondFormatThatCouldNotBeWrittenStaysAChange()
        {
            string folder = SettingsTestProject.Open();
            try
            {
                var categories = new V1.SymbolsPaletteCategories();
                // Same check as the previous test, for the V1 category format.
                categories.MakeSaveCopy();
                categories.AddCategory(new V1.SymbolsPaletteCategory("Pumps"));

                SaveWithAnUnreadableSettingsZip(folder, categories.Save);

                Assert.True(categories.HasChanges());
            }
            finally
            {
                SettingsTestProject.Close();
            }
        }

        /// <summary>Runs a save while the project's settings zip is no zip, closing the error message shown.</summary>
        private static void SaveWithAnUnreadableSettingsZip(string folder, Action save)
        {
            // The zip's bytes are captured and the file is replaced with plain text, so opening it
            // as a zip fails. Finally writes the bytes back, or deletes the file if there was
            // none.
            string zip = new PTZipFileManager(folder).GetZipFilePath();
            byte[] kept = File.Exists(zip) ? File.ReadAllBytes(zip) : null;
            Directory.CreateDirectory(Path.GetDirectoryName(zip));
            File.WriteAllText(zip, "not a zip");
            try
            {
                // A WinForms timer ticks every 50 ms from the message loop, which a modal dialog
                // keeps running. Each tick sets DialogResult OK on every visible
                // GenericDialogForm, which closes a modal error dialog instead of leaving the test
                // blocked.
                using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
                {
                    timer.Tick += (s, e) =>
                    {
                        // ToList copies the open forms before any result is set, because closing a
                        // form changes OpenForms while it is being enumerated.
                        foreach (GenericDialogForm form in System.Windows.Forms.Application.OpenForms.OfType<GenericDialogForm>().Where(f => f.Visible).ToList())
                            form.DialogResult = System.Windows.Forms.DialogResult.OK;
                    };
                    timer.Start();
                    save();
                    timer.Stop();
                }
            }
            finally
            {
                if (kept == null) File.Delete(zip); else File.WriteAllBytes(zip, kept);
            }
        }
    }
}
