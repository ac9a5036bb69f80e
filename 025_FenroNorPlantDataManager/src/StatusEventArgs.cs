#region Using Directives
using System;
#endregion

namespace FenroNor.PlantDataManager
{
    /// <summary>
    ///     Defines the current situtation with respect to progress of reading configuration XML files.
    /// </summary>
    internal class StatusEventArgs : EventArgs
    {
        #region Private Fields
        /// <summary>
        /// Both fields are readonly and set only in the constructor, so handlers receive a fixed
        /// snapshot of the reading progress and cannot alter it for later subscribers.
        /// </summary>
        private readonly string m_statusDescription;
        private readonly bool m_isComplete;
        #endregion

        #region Construction
        /// <summary>
        ///     Initializes a new instance of the <see cref="StatusEventArgs" /> class.
        /// </summary>
        /// <param name="statusDescription">The status description.</param>
        /// <param name="isComplete">Is the process complete or not.</param>
        public StatusEventArgs(string statusDescription, bool isComplete)
        {
            // The description is stored as given; null or empty is not rejected here, so handlers
            // that display it should expect either.
            m_statusDescription = statusDescription;
            m_isComplete = isComplete;
        }
        #endregion

        #region Public Properties
        /// <summary>
        ///     Gets the status description.
        /// </summary>
        /// <value>The status description.</value>
        public string StatusDescription => m_statusDescription;

        /// <summary>
        ///     Gets a value indicating whether this <see cref="StatusEventArgs"/> is isComplete.
        /// </summary>
        /// <value><c>true</c> if isComplete; otherwise, <c>false</c>.</value>
        public bool IsComplete => m_isComplete;
        #endregion
    }
}
