/*
 * A property-palette tab header whose label runs vertically, with a close button and an enable
 * check area drawn as images. Painting draws everything into a horizontal bitmap and maps it onto
 * the control rotated, so bitmap x runs from the bottom edge of the control upward and bitmap y
 * runs across its width. Clicks and hover are hit-tested against matching bands measured up from
 * the bottom: close button, then check area, then text. Sizes and the bitmap are set on Load, when
 * a Graphics can be made. Clicks raise CheckClicked, CloseClicked or TabClicked, and dragging with
 * the left button starts a move drag that carries the tab name.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PluginUtils.PropertiesPalette
{
    public class VerticalTabHeaderControl : UserControl
    {
        #region Public Interface

        /// <summary>
        /// An empty or null name throws. The CheckBox is kept only for its Checked state and its
        /// Width; it is drawn as images, not shown as a child control.
        /// </summary>
        public VerticalTabHeaderControl(string tabName, int width, bool isReadOnly, bool isInherited)
        {
            if (string.IsNullOrEmpty(tabName))
                throw new ArgumentNullException("tabName");

            TabName = tabName;
            IsInherited = isInherited;
            // Pads two spaces on each side and puts "*" in front for inherited tabs, so "General"
            // gives "  *General  ".
            _displayText = string.Format("  {0}{1}  ", isInherited ? "*" : string.Empty, TabName);
            _isReadOnly = isReadOnly;

            CheckBox horizontalCheckBox = new CheckBox();			
            horizontalCheckBox.Margin = new Padding(0,0,0,0);
            horizontalCheckBox.Text = string.Empty;			
            horizontalCheckBox.Size = new Size(width, width);
            horizontalCheckBox.CheckAlign = ContentAlignment.MiddleCenter;	
            horizontalCheckBox.FlatStyle = FlatStyle.Flat;

            _checkBox = horizontalCheckBox;
            _width = width;
            // The close area is as long as the control is wide, so its band is a square at the
            // bottom.
            _closeWidth = width;
            _mouseOverControl = false;

            InitializeComponent();
            // Double buffering with user painting avoids flicker when every mouse move repaints.
            Optimize();
        }

        /// <summary>
        /// Setting it repaints so the active colors show at once.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsActive { 
            get 
            {
                return _isActive; 
            }
            set
            {
                _isActive = value;
                Invalidate();
            } 
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Index {get;set;}

        public string TabName {get; private set;}
        public bool IsInherited {get; private set;}

        /// <summary>
        /// Inverted: a checked box means enabled. A new CheckBox starts unchecked, so a new tab
        /// reports IsDisabled true until set.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsDisabled 
        {
            get
            {
                return !_checkBox.Checked;
            }

            set
            {
                _checkBox.Checked = !value;
            }
        }

        public event EventHandler CheckClicked;
        public event EventHandler CloseClicked;
        public event EventHandler TabClicked;

        #endregion

        #region Internals
            
        private readonly string _displayText;
        private readonly CheckBox _checkBox;        
        private readonly int _width;
        private readonly int _closeWidth;

        private bool _mouseOverControl;
        private Bitmap _horizontalBitmap;
        private int _textHeight; 
        private bool _isActive;
        private readonly bool _isReadOnly;
        /// <summary>
        /// Makes sure only one DoDragDrop starts per press; MouseDown clears it.
        /// </summary>
        private bool _dragOperationStarted;

        /// <summary>
        /// Runs from Load because CreateGraphics needs a handle. Until then _horizontalBitmap is
        /// null and OnPaint draws nothing.
        /// </summary>
        private void InitializeSizes()
        {
            using (Graphics g = CreateGraphics())
            {
                StringFormat strFormat = new StringFormat();
                strFormat.FormatFlags = StringFormatFlags.MeasureTrailingSpaces;

                SizeF stringSize = g.MeasureString(_displayText, Font, 0, strFormat);
                _textHeight = (int)(stringSize.Height);

                // The long side is close area plus check area plus text. For width 16 and text 80
                // wide: 16 + 16 + 80 = 112, a 112 by 16 bitmap and a 16 by 112 control.
                var calculatedHeight = _closeWidth + _checkBox.Width + (int)stringSize.Width;
                var calculatedWidth = _width;

                _horizontalBitmap = new Bitmap(calculatedHeight, calculatedWidth);
                Size = new Size(calculatedWidth, calculatedHeight);
            }
        }
        private void Optimize()
        {
            SetStyle
                (
                    ControlStyles.DoubleBuffer |
                    ControlStyles.AllPaintingInWmPaint |
                    ControlStyles.UserPaint,
                    true
                );
        }


        /// <summary>
        /// False unless the mouse is inside, so highlights go away on MouseLeave. With height 112
        /// and width 16, it holds for y above 96 up to 112.
        /// </summary>
        private bool CursorOverClose(Point cursorPoint)
        {
            if (!_mouseOverControl) 
                return false;

            var x = cursorPoint.X;
            var y = cursorPoint.Y;

            if (x < 0 || x > Width || y <= (Height - _width) || y > Height)
                return false;
            
            return true;

        }

        /// <summary>
        /// The band just above the close area: with height 112 and both widths 16, y must lie
        /// strictly between 80 and 96.
        /// </summary>
        private bool CursorOverCheckBox(Point cursorPoint)
        {
            if (!_mouseOverControl) 
                return false;

            var x = cursorPoint.X;
            var y = cursorPoint.Y;
            
            if(x < 0 || x > Width || y <= (Height - _checkBox.Width - _closeWidth) || y >= Height - _closeWidth)
                return false;

            return true;
        }

        #region Event Raising

        /// <summary>
        /// Each Raise method does nothing when no handler is attached.
        /// </summary>
        private void RaiseCheckClickedEvent()
        {
            if (CheckClicked != null)
                CheckClicked(this, EventArgs.Empty);
        }

        private void RaiseCloseClickedEvent()
        {
            if (CloseClicked != null)
                CloseClicked(this, EventArgs.Empty);
        }

        private void RaiseTabClickedEvent()
        {
            if (TabClicked != null)
                TabClicked(this, EventArgs.Empty);            
        }

        #endregion

        #region Event Handlers
        private void On_Load(object sender, EventArgs e)
        {
            InitializeSizes();
        }
        
        private void On_MouseEnter(object sender, EventArgs e)
        {
            _mouseOverControl = true;
            Invalidate();
        }

        private void On_MouseLeave(object sender, EventArgs e)
        {
            _mouseOverControl = false;
            Invalidate();
        }

        /// <summary>
        /// Repaints on every move so the hover highlights follow the cursor.
        /// </summary>
        private void On_MouseMove(object sender, MouseEventArgs e)
        {
            Invalidate();

            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                // Drag operation started the tab are moved and we should receive events from other tabs
                if (!_dragOperationStarted)
                {
                    _dragOperationStarted = true;
                    TabDragInfo tabDragInfo = new TabDragInfo(TabName);
                    // DoDragDrop does not return until the drop ends, and the TabDragInfo is what
                    // drop targets receive.
                    DoDragDrop(tabDragInfo, DragDropEffects.Move);
                }
            }
        }

        private void On_MouseClick(object sender, MouseEventArgs e)
        {                       
            // Taken from the cursor rather than the event args, the same way OnPaint hit-tests.
            Point pt = PointToClient(Cursor.Position);

            // Handle check event            
            if (!_isReadOnly && CursorOverCheckBox(pt))
            {
                // The check toggles before CheckClicked is raised, so handlers see the new state.
                _checkBox.Checked = !_checkBox.Checked;
                Invalidate();
            }

            // Handle click events
            if(_isReadOnly)
                RaiseTabClickedEvent();
            else
            {
                // When not read-only, the check area wins, then the close area on tabs that are
                // not inherited, then the rest of the header. Read-only tabs always raise
                // TabClicked.
                if(CursorOverCheckBox(pt))
                    RaiseCheckClickedEvent();
                else if(!IsInherited && CursorOverClose(pt))
                    RaiseCloseClickedEvent();
                else
                    RaiseTabClickedEvent();
            }
        }

        private void On_MouseHover(object sender, EventArgs e)
        {
        }

        private void On_MouseDown(object sender, MouseEventArgs e)
        {
            _dragOperationStarted = false;
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            try
            {
                base.OnPaint(pe);

                if (_horizontalBitmap == null)
                    return;

                int bitmapWidth = _horizontalBitmap.Width;
                int bitmapHeight = _horizontalBitmap.Height;
                Point cursorPoint = PointToClient(Cursor.Position);

                Color brushColor_Active;
                Color brushColor_Active_Font;
                Color brushColor_Active_Background;
                // Skin colors are used only when the lookup succeeds and each color is set.
                // Otherwise active is white, hovered is GradientActiveCaption and idle is light
                // gray.
                bool skinActive = SkinColorHelper.TryGetSkinColors(out brushColor_Active, out brushColor_Active_Font, out brushColor_Active_Background);

                Color backgroundColor;
                if (IsActive)
                    backgroundColor = skinActive && !brushColor_Active_Background.IsEmpty ? brushColor_Active_Background : Color.White;
                else if (_mouseOverControl)
                    backgroundColor = skinActive && !brushColor_Active_Background.IsEmpty ? ControlPaint.Light(brushColor_Active_Background) : SystemColors.GradientActiveCaption;
                else
                    backgroundColor = skinActive && !brushColor_Active.IsEmpty ? brushColor_Active : Color.LightGray;

                // These three points give the destination of the bitmap's top-left, top-right and
                // bottom-left corners, which rotates the drawing so its text reads from bottom to
                // top.
                Point[] destinationPoints = new Point[] 
				{
					new Point(0,Height),	
					new Point(0,0),	
					new Point(Width,Height)
				};

                using (Graphics gh = Graphics.FromImage(_horizontalBitmap))
                {
                    gh.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                    gh.Clear(backgroundColor);

                    // Draw the close button if necessary
                    if (!_isReadOnly && !IsInherited)
                    {
                        // The image positions are fixed pixel offsets inside the close and check
                        // bands.
                        gh.DrawImage(CursorOverClose(cursorPoint) 
                            ? PlantToolsResources.TabDeleteButtonHighlightImage
                            : PlantToolsResources.TabDeleteButtonImage, new Point(2, 3));
                    }

                    // Draw the disable check box
                    if (!_isReadOnly)
                    {
                        if (CursorOverCheckBox(cursorPoint))
                        {
                            gh.DrawImage(_checkBox.Checked 
                                ? PlantToolsResources.TabDisableCheckedHighlightImage
                                : PlantToolsResources.TabDisableUncheckedHighlightImage, new Point(19, 3));
                        }
                        else
                        {
                            gh.DrawImage(_checkBox.Checked 
                                ? PlantToolsResources.TabDisableCheckedImage
                                : PlantToolsResources.TabDisableUncheckedImage, new Point(19, 3));
                        }
                    }
                    

                    // Draw the text
                    SolidBrush brush = new SolidBrush(skinActive && !brushColor_Active_Font.IsEmpty ? brushColor_Active_Font : Color.Black);
                    // Text starts after both icon bands and is centered across the width; with
                    // width 16 and text 13 high it starts at y = 1.
                    gh.DrawString(_displayText, Font, brush, _closeWidth + _checkBox.Width, (bitmapHeight - _textHeight) / 2);
                    brush.Dispose();

                    // Inactive tabs get a one-pixel frame in the control's BackColor, which sets
                    // them apart from the active tab.
                    using (Pen pen = new Pen(BackColor, 1))
                    {
                        if(!IsActive)
                            gh.DrawRectangle(pen, 1, 0, bitmapWidth, bitmapHeight - 1);
                    }
                }

                // Any exception while painting is caught and dropped, so that frame keeps only
                // what base painting drew.
                pe.Graphics.DrawImage(_horizontalBitmap, destinationPoints);
            }
            catch
            {
            }
        }

        // Clean up any resources being used.
        protected override void Dispose( bool disposing )
        {
            // The components container owns the tooltip, so disposing it frees the tooltip too.
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }
        #endregion
        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip _toolTip;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // VerticalTabHeaderControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "VerticalTabHeaderControl";
            this.Load += new System.EventHandler(this.On_Load);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.On_MouseClick);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.On_MouseDown);
            this.MouseEnter += new System.EventHandler(this.On_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.On_MouseLeave);
            this.MouseHover += new System.EventHandler(this.On_MouseHover);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.On_MouseMove);            
            this.ResumeLayout(false);
        }
    }
}
