using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FenroNor.PlantToolsCommon;
using FenroNor.PluginUtils.PropertiesPalette;
using Xunit;

namespace FenroNor.Tests.Part015
{
    /// <summary>The properties palette: its History tab and its vertical tab headers (under Xvfb).</summary>
    public class PropertiesPaletteTests
    {
        [Fact]
        public void TheHistoryTabListsCreatedAndModifiedUnderTheNamesTheChangeLogReaderAnswers()
        {
            CommonPropertyTab tab = HistoryTabGenerator.Generate();

            // There are two groups, each followed by its two property rows.
            Assert.Equal(new[] { RowTypes.Group, RowTypes.Property, RowTypes.Property, RowTypes.Group, RowTypes.Property, RowTypes.Property },
                tab.Rows.Select(r => r.RowType).ToArray());
            // The row names are the enum values' ToString(), so the change log reader is asked
            // under the same names. The order is created at and by, then modified at and by.
            Assert.Equal(
                new[] { ChangeLoggingHistoryProperty.CreatedAt, ChangeLoggingHistoryProperty.CreatedBy, ChangeLoggingHistoryProperty.ModifiedAt, ChangeLoggingHistoryProperty.ModifiedBy }.Select(p => p.ToString()).ToArray(),
                tab.Rows.Where(r => r.RowType == RowTypes.Property).Select(r => r.Name).ToArray());
            // The history flag is set on property rows and never on group rows.
            Assert.All(tab.Rows, r => Assert.Equal(r.RowType == RowTypes.Property, r.IsHistoryTabProperty));
        }

        [Fact]
        public void ATabHeaderIsAsWideAsTheStripAndAsTallAsItsText()
        {
            using (var form = new Form())
            {
                // The asserts below read back 20 as the width and true as IsInherited.
                var header = new VerticalTabHeaderControl("General", 20, false, true);
                form.Controls.Add(header);
                form.Show();

                Assert.Equal("General", header.TabName);
                Assert.True(header.IsInherited);
                Assert.Equal(20, header.Width);
                // The text runs vertically, so height follows the text. For "General" it is more
                // than twice the 20-pixel width.
                Assert.True(header.Height > 2 * header.Width);
                var longer = new VerticalTabHeaderControl("General properties", 20, false, true);
                form.Controls.Add(longer);
                Assert.True(longer.Height > header.Height);
            }
        }

        private sealed class ClickableHeader : VerticalTabHeaderControl
        {
            public ClickableHeader(bool isInherited) : base("General", 20, false, isInherited) { }

            public void ClickAt(Point point)
            {
                // The cursor and the event coordinates name the same point, and mouse enter is
                // raised before the click, as with a real pointer.
                Cursor.Position = PointToScreen(point);
                OnMouseEnter(EventArgs.Empty);
                OnMouseClick(new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0));
            }
        }

        [Fact]
        public void OnlyATabHeaderThatDrawsTheCloseButtonRaisesCloseWhenItsBottomIsClicked()
        {
            using (var form = new Form())
            {
                var own = new ClickableHeader(false);
                // Left = 40 keeps the two 20-wide headers apart, so each click lands on one header
                // only.
                var inherited = new ClickableHeader(true) { Left = 40 };
                form.Controls.Add(own);
                form.Controls.Add(inherited);
                form.Show();
                var clicks = new System.Collections.Generic.List<string>();
                foreach (var header in new[] { own, inherited })
                {
                    header.CloseClicked += (s, e) => clicks.Add("close");
                    header.TabClicked += (s, e) => clicks.Add("tab");
                    // Each header is clicked at its horizontal centre, 3 pixels above the bottom
                    // edge. With Width 20 that puts x at 10.
                    header.ClickAt(new Point(header.Width / 2, header.Height - 3));
                }

                // Only the header built with isInherited false raises close. The inherited one
                // raises a tab click for the same spot, and the order follows the loop.
                Assert.Equal(new[] { "close", "tab" }, clicks);
            }
        }

        [Fact]
        public void ATabHeaderNeedsAName()
        {
            // An empty name and a null name both give ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => new VerticalTabHeaderControl("", 20, false, false));
            Assert.Throws<ArgumentNullException>(() => new VerticalTabHeaderControl(null, 20, false, false));
        }
    }
}
