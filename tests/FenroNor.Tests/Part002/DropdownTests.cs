/*
 * Drives the layer drop-down and the transparency slider inside real forms the way a user would:
 * open the popup, pick an item, click a button or type text, then read back what the control
 * reports. Show docks the control into a small form and pumps messages once so the control lays
 * out. It then returns the single ComboBoxEdit and the ComboBox inside it; Single makes a test
 * fail if either is missing or appears twice.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using FenroNor.DevExpressUtils;
using Xunit;

namespace FenroNor.Tests.Part002
{
    /// <summary>The property drop-downs of the symbol settings (under Xvfb): the user opens the list and picks a value.</summary>
    public class DropdownTests
    {
        private static (Form form, ComboBoxEdit edit, ComboBox list) Show(Control dropdown)
        {
            var form = new Form { Width = 300, Height = 120 };
            dropdown.Dock = DockStyle.Top;
            form.Controls.Add(dropdown);
            form.Show();
            Application.DoEvents();
            var edit = dropdown.Controls.OfType<ComboBoxEdit>().Single();
            return (form, edit, edit.Controls.OfType<ComboBox>().Single());
        }

        [Fact]
        public void TheLayerPickedFromTheListIsTheSelectedLayer()
        {
            var dropdown = new PropertyLayerDropdown();
            var (form, edit, list) = Show(dropdown);
            using (form)
            {
                dropdown.UpdatePopUp("Walls", new List<string> { "Layer10", "Layer2", "0" });

                // Items come in natural order, with numbers compared as numbers (Layer2 before
                // Layer10). The current layer Walls is added even though it was not passed in the
                // list.
                Assert.Equal(new[] { "0", "Layer2", "Layer10", "Walls" }, list.Items.Cast<object>().Select(i => i.ToString()));
                Assert.Equal("Walls", dropdown.SelectedLayer);

                edit.ShowPopup();
                Assert.True(edit.IsPopupOpen);
                // Index 2 of the sorted list is Layer10.
                list.SelectedIndex = 2;
                edit.ClosePopup();

                Assert.True(dropdown.GetProperty(out string picked));
                Assert.Equal("Layer10", picked);
            }
        }

        [Fact]
        public void TheEllipsisButtonClearsTheLayerToUseTheCurrentOne()
        {
            var dropdown = new PropertyLayerDropdown();
            var (form, edit, _) = Show(dropdown);
            using (form)
            {
                dropdown.SetProperty("Pipes");
                Assert.Equal("Pipes", dropdown.SelectedLayer);

                // Clicking the ellipsis button clears the choice: SelectedLayer becomes null,
                // GetProperty returns false and the last layer definition is dropped.
                edit.PerformClick(edit.Properties.Buttons.Single(b => b.Kind == ButtonPredefines.Ellipsis));

                Assert.Null(dropdown.SelectedLayer);
                Assert.False(dropdown.GetProperty(out _));
                Assert.Null(dropdown.LastSelectedLayerDefinition);
            }
        }

        [Fact]
        public void TextThatIsNoWholeNumberTypedAsTransparencyIsIgnored()
        {
            var slider = new PropertyTransparencySlider { Dock = DockStyle.Top };
            using (var form = new Form { Width = 300, Height = 120 })
            {
                form.Controls.Add(slider);
                form.Show();
                slider.SetValue(PropertyTransparencySlider.TransparencyMode.Value, 50);
                // Found by its control name through the Part017 control search helper.
                var editor = Part017.WinFormsThread.Find<ButtonEdit>(slider).Single(b => b.Name == "_bteSetInvisibilityEditor");

                // "5a" is not a whole number, so the mode and value set by SetValue stay
                // unchanged.
                editor.Text = "5a";

                Assert.Equal(PropertyTransparencySlider.TransparencyMode.Value, slider.Mode);
                Assert.Equal(50, slider.Transparency);
            }
        }
    }
}
