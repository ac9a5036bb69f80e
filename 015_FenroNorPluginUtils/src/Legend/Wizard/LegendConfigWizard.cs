/*
 * Drives a five-page wizard that edits one LegendConfiguration. The constructor builds the class,
 * title block, orientation, area and name pages, hooks each page's completion event, and fixes the
 * page order in a list. The navigation methods look pages up in that list, stamp the page with its
 * 1-based position and the total count, and return the neighbouring page, or null at either end.
 * Pages reach back through the wizard for the project, the configuration, the utilities object and
 * the string list, and use its helpers to gather property names from a class hierarchy. Page
 * events are passed on to the host as the wizard's own events.
 */
using FenroNor.ElriTor;
using FenroNor.ElriTor.ExternalData;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon.Wizard;
using FenroNor.PlantProjectConfig.Configs.LegendConfig;
using log4net;
using System;
using System.Collections.Generic;

namespace FenroNor.PluginUtils.Legend.Wizard
{
    public class LegendConfigWizard : IWizard, IDisposable
    {
        private readonly ClassWizardPage _classPage;
        private readonly TitleBlockWizardPage _titleBlockPage;
        private readonly LegendOrientationWizardPage _legendOrientationPage;
        private readonly LegendAreaWizardPage _legendAreaWizardPage;
        private readonly NameWizardPage _nameWizardPage;
        private ExternalDataSource _extDataSource;
        private readonly ILegendConfigurationsManager _legendConfigsMng;
        /// <summary>
        /// The order of this list is the navigation order and the source of each page's number;
        /// GetNextPage, GetPreviousPage, GetPage and GetDeveloperPageList all read it.
        /// </summary>
        private readonly List<LegendConfigWizardPage> _legendConfigWizardPages;

        private static ILog Log { get { return LogHelper.Log(); } }

        #region Public Methods

        public LegendConfigWizard(IPlantProject_ project, ILegendConfigurationsManager legendConfigsMng,
            LegendConfiguration legendConfig, IExpressToolsUtils expressToolsUtils, List<string> list)
        {
            Project = project;
            _legendConfigsMng = legendConfigsMng;
            LegendConfig = legendConfig;
            ExpressToolsUtils = expressToolsUtils;
            Lists = list;

            _classPage = new ClassWizardPage(this);
            // Every page sends completion changes through one handler, so the host hears them as
            // PageCompletedStatusChanged from the wizard.
            _classPage.CompletedStatusChanged += OnWizardPage_CompletedStatusChange;
            _titleBlockPage = new TitleBlockWizardPage(this);
            _titleBlockPage.CompletedStatusChanged += OnWizardPage_CompletedStatusChange;
            _legendOrientationPage = new LegendOrientationWizardPage(this);
            _legendOrientationPage.CompletedStatusChanged += OnWizardPage_CompletedStatusChange;
            _legendAreaWizardPage = new LegendAreaWizardPage(this);
            _legendAreaWizardPage.CompletedStatusChanged += OnWizardPage_CompletedStatusChange;
            _nameWizardPage = new NameWizardPage(this);
            _nameWizardPage.CompletedStatusChanged += OnWizardPage_CompletedStatusChange;

            _legendConfigWizardPages = new List<LegendConfigWizardPage>
            {
                _classPage, _titleBlockPage,
                _legendOrientationPage,_legendAreaWizardPage,
                _nameWizardPage
            };
        }

        public List<string> GetDeveloperPageList()
        {
            List<string> pageList = new List<string>();
            for (int i = 0; i < _legendConfigWizardPages.Count; i++)
                pageList.Add(string.Format("{0,2}\t{1}", i + 1, _legendConfigWizardPages[i].PageName));
            return pageList;
        }

        public IWizardPage GetStartupPage()
        {
            return (_classPage);
        }

        public IWizardPage GetNextPage(IWizardPage currentPage)
        {
            // The cast throws InvalidCastException for any page that is not a
            // LegendConfigWizardPage.
            var currentLegendConfigWizardPage = (LegendConfigWizardPage)currentPage;

            var currentPageIndex = _legendConfigWizardPages.IndexOf(currentLegendConfigWizardPage);
            currentLegendConfigWizardPage.CurrentPageNumber = currentPageIndex + 1;
            currentLegendConfigWizardPage.MaxPageNumbers = _legendConfigWizardPages.Count;

            // Example: the name page sits at index 4 of five, so index becomes 5, which equals
            // Count, and null marks the end.
            int index = currentPageIndex + 1;
            if (index >= _legendConfigWizardPages.Count)
                return null;

            return _legendConfigWizardPages[index];
        }

        public IWizardPage GetPreviousPage(IWizardPage currentPage)
        {
            var currentLegendConfigWizardPage = (LegendConfigWizardPage)currentPage;

            var currentPageIndex = _legendConfigWizardPages.IndexOf(currentLegendConfigWizardPage);
            currentLegendConfigWizardPage.CurrentPageNumber = currentPageIndex + 1;
            currentLegendConfigWizardPage.MaxPageNumbers = _legendConfigWizardPages.Count;
            // From the class page at index 0 this gives -1, so null is returned at the start.
            int index = currentPageIndex - 1;
            if (index < 0)
                return null;

            return _legendConfigWizardPages[index];
        }

        public IWizardPage GetPage(int pageNumber)
        {
            // pageNumber is 1-based; 0 or anything above the page count throws
            // ArgumentOutOfRangeException from the list indexer.
            var currentLegendConfigWizardPage = _legendConfigWizardPages[pageNumber - 1];

            var currentPageIndex = _legendConfigWizardPages.IndexOf(currentLegendConfigWizardPage);
            currentLegendConfigWizardPage.CurrentPageNumber = currentPageIndex + 1;
            currentLegendConfigWizardPage.MaxPageNumbers = _legendConfigWizardPages.Count;

            return currentLegendConfigWizardPage;
        }

        public event EventHandler PageCompletedStatusChanged;
        public event EventHandler RequestNextPage;
        public event EnableNextButtonHandler EnableNextButtonEvent;
        /// <summary>
        /// Lets a page ask the host to advance, by raising RequestNextPage.
        /// </summary>
        public void GoToNextPage()
        {
            OnRequestNextPage();
        }

        public string WizardName { get { return PlantToolsResources.Legend_WizardName; } }

        public void Dispose()
        {
            if (_legendConfigsMng != null && _extDataSource != null)
            {
                _extDataSource = null;
            }
        }
        #endregion

        internal IPlantProject_ Project { get; }
        public LegendConfiguration LegendConfig { get; }

        /// <summary>
        /// Collects clsDef and every class below it, depth first, with each class ahead of its own
        /// derived classes; the list is appended to, not cleared.
        /// </summary>
        internal void GetAllDerivedClasses(IClassDefinition clsDef, ref List<IClassDefinition> subclasses)
        {
            subclasses.Add(clsDef);
            foreach (IClassDefinition derivedCls in clsDef.GetDerivedClasses())
                GetAllDerivedClasses(derivedCls, ref subclasses);
        }

        /// <summary>
        /// Walks up through BaseClass, adding clsDef and each ancestor until the next parent is
        /// named "PnPBase", which is not added. Example: C derives from B, and B from PnPBase,
        /// giving [C, B].
        /// </summary>
        internal void GetAllParentClasses(IClassDefinition clsDef, ref List<IClassDefinition> subclasses)
        {
            subclasses.Add(clsDef);
            IClassDefinition parentCls = clsDef.BaseClass;
            if (!parentCls.Name.Equals("PnPBase"))
                GetAllParentClasses(parentCls, ref subclasses);
        }

        /// <summary>
        /// Maps each property name to its localized display name. When several classes share a
        /// name, the first class in the list wins, so clsDef's own entry beats a derived class's
        /// entry.
        /// </summary>
        internal Dictionary<string, string> GetAllProperties(IClassDefinition clsDef, bool includeDerivedClasses = false)
        {
            var properties = new Dictionary<string, string>();
            List<IClassDefinition> classes = new List<IClassDefinition>();

            if (includeDerivedClasses)
            {
                GetAllDerivedClasses(clsDef, ref classes);
            }
            else
            {
                classes.Add(clsDef);
            }

            foreach (IClassDefinition c in classes)
            {
                foreach (IClassPropertyDefinition propertyDefinition in c.Properties)
                {
                    if (!properties.ContainsKey(propertyDefinition.Name))
                        properties.Add(propertyDefinition.Name, propertyDefinition.LocalizedDisplayName);
                }
            }

            return properties;
        }

        /// <summary>
        /// Works like GetAllProperties but widens upward through the ancestors. Because clsDef
        /// comes first, a property that several classes define keeps the display name from the
        /// class nearest to clsDef.
        /// </summary>
        internal Dictionary<string, string> _GetAllProperties(IClassDefinition clsDef, bool includeParentClasses = false)
        {
            var properties = new Dictionary<string, string>();
            List<IClassDefinition> classes = new List<IClassDefinition>();

            if (includeParentClasses)
            {
                GetAllParentClasses(clsDef, ref classes);
            }
            else
            {
                classes.Add(clsDef);
            }

            foreach (IClassDefinition c in classes)
            {
                foreach (IClassPropertyDefinition propertyDefinition in c.Properties)
                {
                    if (!properties.ContainsKey(propertyDefinition.Name))
                        properties.Add(propertyDefinition.Name, propertyDefinition.LocalizedDisplayName);
                }
            }

            return properties;
        }

        #region Private Methods
        internal IExpressToolsUtils ExpressToolsUtils { get; }
        internal List<string> Lists { get; }

        /// <summary>
        /// The sender becomes the wizard and the arguments become EventArgs.Empty, so listeners
        /// cannot tell which page changed.
        /// </summary>
        private void OnWizardPage_CompletedStatusChange(object sender, EventArgs e)
        {
            PageCompletedStatusChanged?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnRequestNextPage()
        {
            RequestNextPage?.Invoke(this, EventArgs.Empty);
        }
        #endregion
        /// <summary>
        /// Wraps the flag in EnableNextButtonArgs for listeners of EnableNextButtonEvent; nothing
        /// is raised when there are no listeners.
        /// </summary>
        public void EnableNextButton(bool isEnabled)
        {
            EnableNextButtonEvent?.Invoke(new EnableNextButtonArgs(isEnabled));
        }
    }
}
