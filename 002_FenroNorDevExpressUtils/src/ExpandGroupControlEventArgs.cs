namespace FenroNor.DevExpressUtils
{
    using System;

    /// <summary>
    /// The ExpandGroupControlEventArgs holds the expanded state of the control and the control's height before and after 
    /// the collapse/expand operation.
    /// </summary>
    public class ExpandGroupControlEventArgs : EventArgs
    {
        /// <summary>
        /// Indicates whether the control is collapsed or expanded
        /// True if the control has been expanded, false if the control has been collapsed.
        /// </summary>
        public bool ExpandState { get; set; }

        /// <summary>
        /// Holds the height of the control before a collapse or expand operation.
        /// </summary>
        public int OldHeight { get; set;}

        /// <summary>
        /// Holds the height of the control after a collapse or expand operation.
        /// </summary>
        public int NewHeight {  get; set; }
    }
}
