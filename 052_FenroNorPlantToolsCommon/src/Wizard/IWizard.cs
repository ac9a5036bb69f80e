using System;

namespace FenroNor.PlantToolsCommon.Wizard
{
    /// <summary>
    /// A wizard: its pages in order, shown by <see cref="WizardForm"/>.
    /// </summary>
    public interface IWizard
    {
        /// <summary>The name shown in the wizard window's caption.</summary>
        string WizardName { get; }

        IWizardPage GetStartupPage();

        /// <summary>The page after <paramref name="currentPage"/>; null on the last page.</summary>
        IWizardPage GetNextPage(IWizardPage currentPage);

        /// <summary>The page before <paramref name="currentPage"/>; null on the first page.</summary>
        IWizardPage GetPreviousPage(IWizardPage currentPage);

        /// <summary>The page with the 1-based <paramref name="pageNumber"/>.</summary>
        IWizardPage GetPage(int pageNumber);

        /// <summary>Raised when the completion of the current page changes.</summary>
        event EventHandler PageCompletedStatusChanged;

        /// <summary>Raised when a page asks to go on without the user pressing Next.</summary>
        event EventHandler RequestNextPage;

        /// <summary>Raised when a page enables or disables the Next button.</summary>
        event EnableNextButtonHandler EnableNextButtonEvent;
    }
}
