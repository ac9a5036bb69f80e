using System;
using System.Windows.Forms;

namespace FenroNor.PlantToolsCommon.Wizard
{
    /// <summary>
    /// One page of a wizard, shown by <see cref="WizardForm"/>.
    /// </summary>
    public interface IWizardPage
    {
        /// <summary>The control shown as the page.</summary>
        Control Control { get; }

        /// <summary>True when the page's input is complete, so the wizard may go on.</summary>
        bool IsCompleted { get; }

        string PageName { get; }

        string PageTitle { get; }

        string PageNumber { get; }

        string PageDescription { get; }

        int CurrentPageNumber { get; set; }

        int MaxPageNumbers { get; set; }

        /// <summary>Raised when <see cref="IsCompleted"/> changes.</summary>
        event EventHandler CompletedStatusChanged;

        /// <summary>Raised when the page numbers change.</summary>
        event EventHandler PageNumberChanged;

        /// <summary>Called when the page is shown.</summary>
        void OnEnterWizardPage();

        /// <summary>Called before the page is left; false keeps the page.</summary>
        bool OnLeaveWizardPage();
    }
}
