using System;

namespace FenroNor.Swp
{
    /// <summary>
    /// Argument class for <see cref="Operation.OperationFailed"/> event
    /// </summary>
    public class OperationFailedEventArgs : EventArgs
    {
        private readonly SwpException _swpException;

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="ex"></param>
        public OperationFailedEventArgs(SwpException ex)
        {
            _swpException = ex;
        }

        /// <summary>
        /// Get the failed exception
        /// </summary>
        public SwpException Exception
        {
            get { return _swpException; }
        }
    }

    /// <summary>
    /// Argument class for <see cref="DownloadOperation.OperationProgressEvent"/> event
    /// </summary>
    public class ProgressEventArgs : EventArgs
    {
        #region attributes
        private ProgressInfo _progressInfo;
        #endregion

        #region constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="progInfo">Progress information</param>
        public ProgressEventArgs(ProgressInfo progInfo)
        {
            _progressInfo = progInfo;
        }
        #endregion

        #region properties
        /// <summary>
        /// Get the progress information
        /// </summary>
        public ProgressInfo ProgressInfo
        {
            get { return _progressInfo; }
        }
        #endregion
    }

    /// <summary>
    /// Download progress information
    /// </summary>
    public struct ProgressInfo
    {
        #region properties
        /// <summary>
        /// Get or set the downloaded size
        /// </summary>
        public long DownloadedSize
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the total size
        /// </summary>
        public long TotalSize
        {
            get;
            set;
        }
        #endregion

        #region constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="totalSize">The total size</param>
        /// <param name="downloadedSize">The downloaded size</param>
        public ProgressInfo(long totalSize, long downloadedSize)
        {
            TotalSize = totalSize;
            DownloadedSize = downloadedSize;
        }
        #endregion
    }
}
