/*
 * Shows the current migration step and a progress bar: callers set CurentOperation and
 * ProgressMax, then call AddProgress once per finished step. Each change repaints at once and
 * pumps pending window messages, so the form stays current while the caller's work holds the UI
 * thread.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using System;
using System.Windows.Forms;

namespace MigrationTool
{
    public partial class ProgressForm : XtraForm
    {
        public string CurentOperation
        {
            set
            {
                _operationLabel.Text = value;
                Update();
                Application.DoEvents();
            }
        }
        public int ProgressMax
        {
            get
            {
                return _migratingProgressBar.Properties.Maximum;

            }
            set
            {
                _migratingProgressBar.Properties.Maximum = value;                
                Update();
                Application.DoEvents();
            }
        }
        public ProgressForm()
        {
            InitializeComponent();
        }
        public void AddProgress()
        {
            _migratingProgressBar.Position += 1;
            Update();
            Application.DoEvents();
        }
        private void ProgressForm_Activated(object sender, EventArgs e)
        {
            // Centers the form on Owner, which must be set. Example: Owner at (100, 200) sized
            // 800x600 and a form of 400x100 give (300, 450).
            int x = Owner.Location.X;
            int y = Owner.Location.Y;
            x += Owner.Width / 2;
            y += Owner.Height / 2;
            x -= (Width / 2);
            y -= (Height / 2);
            Location = new System.Drawing.Point(x, y);
        }
    }
}
