/*
 * Lays out a wait form with a bold caption above a description and a marquee bar along the bottom.
 * It keeps the two labels in step with the texts SplashScreenManager sends through SetCaption and
 * SetDescription.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraSplashScreen;

namespace FenroNor.DevExpressUtils
{
    /// <summary>
    /// The wait form the modules show through SplashScreenManager while they work: a caption, a
    /// description below it and a running progress bar.
    /// </summary>
    public class WaitFormDlg : WaitForm
    {
        private readonly LabelControl _caption = new LabelControl();
        private readonly LabelControl _description = new LabelControl();
        private readonly MarqueeProgressBarControl _progress = new MarqueeProgressBarControl();

        public WaitFormDlg()
        {
            ClientSize = new Size(300, 82);
            Padding = new Padding(12, 8, 12, 8);
            ShowOnTopMode = true;

            _caption.Appearance.Font = new Font(Font, FontStyle.Bold);
            _caption.Dock = DockStyle.Top;
            _caption.Text = "Please Wait";
            _description.Dock = DockStyle.Top;
            _description.Text = "Loading ...";
            _progress.Dock = DockStyle.Bottom;
            _progress.Height = 14;

            // WinForms docks controls in reverse order of the Controls collection, so the caption,
            // added last, takes the top edge above the description.
            Controls.Add(_progress);
            Controls.Add(_description);
            Controls.Add(_caption);
        }

        public string Caption => _caption.Text;

        public string Description => _description.Text;

        public override void SetCaption(string caption)
        {
            base.SetCaption(caption);
            // The base call comes first, then the label shows the new text; the Caption property
            // reads it back from the label.
            _caption.Text = caption;
        }

        public override void SetDescription(string description)
        {
            base.SetDescription(description);
            _description.Text = description;
        }
    }
}
