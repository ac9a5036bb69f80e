/*
 * A wizard page base that always reports itself complete, and keeps its place as a current and a
 * maximum page number, shown as "n / max" in the current culture. Setting either number raises
 * PageNumberChanged, so the window that shows the page can refresh its header. Derived pages call
 * RaiseCompletedStatusChangedEvent when their completion changes. The enter and leave hooks do
 * nothing and allow leaving unless they are overridden.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace FenroNor.PlantToolsCommon.Wizard
{
    /// <summary>
    /// The base of wizard pages: a user control that is complete by default and numbers
    /// itself "n / max".
    /// </summary>
    public class BaseWizardPage : XtraUserControl, IWizardPage
    {
        #region Fields

        private int _currentPageNumber = 1;
        private int _maxPageNumbers = 1;

        #endregion

        #region Events

        public event EventHandler CompletedStatusChanged;

        public event EventHandler PageNumberChanged;

        #endregion

        #region Properties

        public Control Control => this;

        public virtual bool IsCompleted => true;

        public virtual string PageName => Name;

        public virtual string PageTitle => PageName;

        /// <summary>
        /// With CurrentPageNumber 2 and MaxPageNumbers 5 this gives "2 / 5".
        /// </summary>
        public virtual string PageNumber => string.Format(CultureInfo.CurrentCulture, "{0} / {1}", CurrentPageNumber, MaxPageNumbers);

        public virtual string PageDescription => string.Empty;

        public virtual int CurrentPageNumber
        {
            get => _currentPageNumber;
            set
            {
                _currentPageNumber = value;
                // Raised on every set, even when the value does not change.
                PageNumberChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public virtual int MaxPageNumbers
        {
            get => _maxPageNumbers;
            set
            {
                _maxPageNumbers = value;
                PageNumberChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Methods

        public virtual void OnEnterWizardPage()
        {
        }

        /// <summary>
        /// Returning false keeps the wizard on this page.
        /// </summary>
        public virtual bool OnLeaveWizardPage()
        {
            return true;
        }

        /// <summary>Tells the wizard that <see cref="IsCompleted"/> may have changed.</summary>
        protected void RaiseCompletedStatusChangedEvent()
        {
            CompletedStatusChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
