/*
 * Shows a logo image in a double-buffered panel that fills the form, sizes the form to a view
 * panel and can bounce the image around the panel on a 50 ms timer. UpdateStaticLogo centres the
 * image and repaints, while UpdateBouncingLogo also starts or stops the timer depending on whether
 * there is room. Each tick moves the image by its velocity and reverses that velocity at an edge,
 * then repaints. Painting draws the image and resets the cursor, and a click inside the image
 * opens a link chosen by the sub-rectangle that was hit.
 */
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using DevExpress.XtraEditors;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    //******************************************************************************************************
    /// <summary>
    /// To handle the HasChangesEvent
    /// </summary>
    public class HasChangesEventArgs : EventArgs
    {
        public bool HasChanges { get; set; }
        public bool HasErrors { get; set; }
    }

    //******************************************************************************************************
    /// <summary>
    /// To handle the ChangesAppliedEvent
    /// </summary>
    public class ChangesAppliedEventArgs : EventArgs
    {
        public bool ChangesApplied {  get; set; }
    }

    //******************************************************************************************************
    public partial class PlantProjectSetupControl_NoneContent : XtraFormWithHelpButton
    {
        #region Class Members

        private readonly PlantProjectSetup _plantProjectSetupControl;
        /// <summary>
        /// The view panel whose size this form copies; each of its Resize events re-centres the
        /// logo through UpdateStaticLogo.
        /// </summary>
        private SplitGroupPanel _viewPanel;
        private int _logoWidth;
        private int _logoHeight;
        /// <summary>
        /// Top-left corner of the image in panel coordinates; stays -1 until an update runs while
        /// the form is visible.
        /// </summary>
        private int _logoX = -1;
        private int _logoY = -1;
        /// <summary>
        /// Pixels moved per timer tick; set to 1, 2 or 3 and negated on each bounce.
        /// </summary>
        private int _logoVx;
        private int _logoVy;
        private Image _logoImage;
        #endregion

        #region MouseInfo
        /// <summary>
        /// Last mouse event seen, kept so that painting, which has no mouse data, can recheck the
        /// pointer against the image after it moves.
        /// </summary>
        private MouseEventArgs m_mouse;
        #endregion

        //******************************************************************************************************
        public PlantProjectSetupControl_NoneContent(PlantProjectSetup plantProjectSetupControl, SplitGroupPanel viewPanel)
        {
            _plantProjectSetupControl = plantProjectSetupControl;
            _viewPanel = viewPanel;
            _viewPanel.Resize += OnViewPanelResize;
            InitializeComponent();
            // If the form is not visible yet, this only calls Refresh and leaves the position at
            // -1,-1.
            UpdateStaticLogo();
        }

        //******************************************************************************************************
        public void UpdateStaticLogo()
        {
            if(this.Visible)
            {
                _logoImage = PlantToolsResources.PlantToolsMarketing;
                _logoWidth = _logoImage.Width;
                _logoHeight = _logoImage.Height;
                // The inner panel is docked Fill, so copying the view panel's size here also
                // resizes BouncingBox.
                this.Width = _viewPanel.Width;
                this.Height = _viewPanel.Height;

                // Random.Next(1, 4) excludes the upper bound, so each velocity is 1, 2 or 3 and
                // the image starts moving right and down.
                Random logoVelocity = new Random();
                _logoVx = logoVelocity.Next(1, 4);
                _logoVy = logoVelocity.Next(1, 4);
                // Integer centring: a 911-pixel-wide box and a 400-pixel-wide image give 455 - 200
                // = 255.
                _logoX = BouncingBox.Width/2 - _logoWidth/2;
                _logoY = BouncingBox.Height/2 - _logoHeight/2;
            }

            // Refresh repaints at once, which runs OnNoneCategoryPanel_Paint with the new
            // position.
            this.Refresh();
        }

        //******************************************************************************************************
        private Rectangle BouncingBox
        {
            get
            {
                // Area the image moves in, at the origin, with the panel's margins and padding
                // taken off; the designer's 911 x 608 panel with zero margin and no padding gives
                // 911 x 608.
                return new Rectangle(0, 0,
                    (m_NoneCategoryPanel.Width - m_NoneCategoryPanel.Margin.Left - m_NoneCategoryPanel.Margin.Right - m_NoneCategoryPanel.Padding.Left - m_NoneCategoryPanel.Padding.Right),
                     (m_NoneCategoryPanel.Height - m_NoneCategoryPanel.Margin.Top - m_NoneCategoryPanel.Margin.Bottom - m_NoneCategoryPanel.Padding.Top - m_NoneCategoryPanel.Padding.Bottom));
            }
        }

        //******************************************************************************************************
        public void UpdateBouncingLogo()
        {
            if(this.Visible)
            {
                _logoImage = PlantToolsResources.Bouncing_Tools_Logo;
                _logoImage = PlantToolsResources.PlantToolsMarketing;
                _logoWidth = _logoImage.Width;
                _logoHeight = _logoImage.Height;
                this.Width = _viewPanel.Width;
                this.Height = _viewPanel.Height;

                // Animates only when the box is at least 1.25 times the image in both directions;
                // a 400 x 300 image needs at least 500 x 375.
                bool animation = BouncingBox.Width >= _logoWidth*1.25 && BouncingBox.Height >= _logoHeight*1.25;

                Random logoVelocity = new Random();
                _logoVx = logoVelocity.Next(1, 4);
                _logoVy = logoVelocity.Next(1, 4);
                _logoX = BouncingBox.Width/2 - _logoWidth/2;
                _logoY = BouncingBox.Height/2 - _logoHeight/2;
                if(animation)
                {
                    // Starting only when stopped, and stopping only when running, lets repeated
                    // calls leave the timer as it already is.
                    if (!m_moveLogoTimer.Enabled)
                    {
                        m_moveLogoTimer.Start();
                    }
                }
                else
                {
                    if (m_moveLogoTimer.Enabled)
                    {
                        m_moveLogoTimer.Stop();
                    }
                }
            }
            else
            {
                // With the form hidden the timer is stopped so no ticks move an unseen image.
                if (m_moveLogoTimer.Enabled)
                {
                    m_moveLogoTimer.Stop();
                }
            }
            this.Refresh();
        }

        #region OnControl_Event
        //******************************************************************************************************
        private void OnNoneCategoryPanel_VisibleChanged(object sender, EventArgs e)
        {
            UpdateStaticLogo();
        }

        //******************************************************************************************************
        private void OnMoveLogoTimer_Tick(object sender, EventArgs e)
        {
            // Position is not clamped: with a 500-wide box, a 400-wide image, x = 99 and vx = 3, x
            // becomes 102, 502 > 500 flips vx to -3, and the next tick returns x to 99.
            _logoX += _logoVx;
            if (_logoX < 0)
            {
                _logoVx = -_logoVx;
            }
            else if (_logoX + _logoWidth > BouncingBox.Width)
            {
                _logoVx = -_logoVx;
            }

            _logoY += _logoVy;
            if (_logoY < 0)
            {
                _logoVy = -_logoVy;
            }
            else if (_logoY + _logoHeight > BouncingBox.Height)
            {
                _logoVy = -_logoVy;
            }
            this.Refresh();
        }

        //******************************************************************************************************
        private void OnNoneCategoryPanel_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            // The whole panel is cleared before each draw so the image at its previous position
            // does not remain.
            e.Graphics.Clear(this.BackColor);

            e.Graphics.DrawImage(_logoImage, _logoX, _logoY);
            // Rechecks the cursor with the stored mouse position because the image can move under
            // a pointer that is standing still.
            NoneCategoryPanel_MouseOverImage();
        }

        //******************************************************************************************************
        private void OnViewPanelResize(object sender, EventArgs e)
        {
            UpdateStaticLogo();
        }

        //******************************************************************************************************
        private void OnNoneCategoryPanel_Click(object sender, EventArgs e)
        {
            int positionNumber = 0;
            // A hit outside all three regions leaves positionNumber at 0, so the default link set
            // just below is used.
            if (IsNoneCategoryPanel_MouseOverImage((MouseEventArgs)e, ref positionNumber))
            {
                string positionLink = PlantToolsResources.PlantProjectSetupControl_WebLink_PlantDesignAndEngineering;
                switch(positionNumber)
                {
                case 1:
                    positionLink = PlantToolsResources.PlantProjectSetupControl_WebLink_Welriria;
                    break;
                case 2:
                    positionLink = PlantToolsResources.PlantProjectSetupControl_WebLink_FaceBookPlantTools;
                    break;
                case 3:
                    positionLink = PlantToolsResources.PlantProjectSetupControl_WebLink_YouTubeWelriria;
                    break;
                }

                // Verb "open" hands the link to the shell's default handler; any failure to start
                // is swallowed and the click then does nothing.
                Process browser = new Process();
                browser.StartInfo.FileName = positionLink;
                browser.StartInfo.Verb = "open";
                browser.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                try
                {
                    browser.Start();
                }
                catch
                { }
            }
        }

        //******************************************************************************************************
        private void OnNoneCategoryPanel_MouseMove(object sender, MouseEventArgs e)
        {
            NoneCategoryPanel_MouseOverImage(e);
        }

        //******************************************************************************************************
        private bool IsNoneCategoryPanel_MouseOverImage(MouseEventArgs e, ref int positionNumber)
        {
            // Reset first so callers get 0 whenever the pointer is outside the image or its
            // regions.
            positionNumber = 0;
            // A null event, as passed from painting, reuses the last stored mouse position.
            if (e != null)
            {
                m_mouse = e;
            }

            // Half-open bounds: X must be in [_logoX, _logoX + _logoWidth) and Y likewise.
            if (m_mouse != null && m_mouse.X >= _logoX && m_mouse.Y >= _logoY && m_mouse.X < _logoX + _logoWidth && m_mouse.Y < _logoY + _logoHeight) // X1,Y1, X2,Y2
            {
                // Offsets are relative to the image's top-left corner and tested in order, so the
                // first matching region sets the number.
                if (m_mouse.X >= _logoX + 360 && m_mouse.Y >= _logoY + 352 && m_mouse.X < _logoX + 403 && m_mouse.Y < _logoY + 384) // Company website
                {
                    positionNumber = 1;
                }
                else if(m_mouse.X >= _logoX + 26 && m_mouse.Y >= _logoY + 291 && m_mouse.X < _logoX + 197 && m_mouse.Y < _logoY + 321) // FaceBook
                {
                    positionNumber = 2;
                }
                else if (m_mouse.X >= _logoX + 26 && m_mouse.Y >= _logoY + 327 && m_mouse.X < _logoX + 259 && m_mouse.Y < _logoY + 357) // Youtube
                {
                    positionNumber = 3;
                }
                return true;
            }
            return false;
        }

        //******************************************************************************************************
        private void NoneCategoryPanel_MouseOverImage(MouseEventArgs e = null)
        {
            // Only the inside-or-outside result matters here; the region number is ignored.
            int i = 0;
            if(IsNoneCategoryPanel_MouseOverImage(e, ref i))
            {
                m_NoneCategoryPanel.Cursor = Cursors.Hand;
            }
            else
            {
                m_NoneCategoryPanel.Cursor = Cursors.Default;
            }
        }

        #endregion

        //******************************************************************************************************
        public bool StoreLastSelections()
        {
            // Keeps no state and always reports success.
            return true;
        }

        //******************************************************************************************************
        public bool UpdateData()
        {
            // Does nothing and always reports success.
            return true;
        }
    }
}
