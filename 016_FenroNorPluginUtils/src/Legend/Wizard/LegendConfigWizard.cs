/*
 * Runs a five-page wizard that edits one LegendConfiguration. The constructor creates the pages in
 * a fixed order and routes each page's completion event into one handler. It keeps that order in a
 * list, and the navigation methods index into it, writing the position and total onto the page
 * before returning a page or null past either end. Pages read the shared project, configuration,
 * ExpressToolsUtils and string list through the wizard's properties, and raise the next-page and
 * next-button requests through its events. Helper methods gather a class's property names with
 * their localized display names, optionally following derived or base classes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ExternalData;
using FenroNor.PlantProjectConfig.Configs.LegendConfig;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon.Wizard;
using log4net;

namespace FenroNor.PluginUtils.Legend.Wizard
{
    /// <summary>
    /// Owns the pages and the configuration they edit; each page holds a reference back to this
    /// instance.
    /// </summary>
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
        /// The order of this list is both the navigation order and the source of page numbers:
        /// index 0 is page 1, index 4 is page 5.
        /// </summary>
        private readonly List<LegendConfigWizardPage> _legendConfigWizardPages;

        /// <summary>
        /// Resolves the logger on every access rather than caching it.
        /// </summary>
        static private ILog Log { get { return PlantToolLogger.LogHelper.Log(); } }

        public LegendConfigWizard(IPlantProject_ project, ILegendConfigurationsManager legendConfigsMng,
            LegendConfiguration legendConfig, IExpressToolsUtils expressToolsUtils, List<string> list)
        {
            Project = project;
            _legendConfigsMng = legendConfigsMng;
            LegendConfig = legendConfig;
            ExpressToolsUtils = expressToolsUtils;
            Lists = list;

            //  Create the WizardPages
            _classPage = new ClassWizardPage(this);
            // Every page's CompletedStatusChanged goes to one handler, which re-raises
            // PageCompletedStatusChanged with the wizard as sender, so a listener subscribes only
            // once.
            _classPage.CompletedStatusChanged += OnWizardPage_CompletedStatusChange;
            _titleBlockPage = new TitleBlockWizardPage(this);
            _titleBlockPage.CompletedStatusChanged += OnWizardPage_CompletedStatusChange;
            _legendOrientationPage = new LegendOrientationWizardPage(this);
            _legendOrientationPage.CompletedStatusChanged += OnWizardPage_CompletedStatusChange;
            _legendAreaWizardPage = new LegendAreaWizardPage(this);
            _legendAreaWizardPage.CompletedStatusChanged += OnWizardPage_CompletedStatusChange;
            _nameWizardPage = new NameWizardPage(this);
            _nameWizardPage.CompletedStatusChanged += OnWizardPage_CompletedStatusChange;


            // Build a list of the Legend Config wizard pages
            // In addition to the wizardPage navigation, this list is used for updating the page number shown on each page
            _legendConfigWizardPages = new List<LegendConfigWizardPage>
                                           {
                                               _classPage,
                                               _titleBlockPage,
                                               _legendOrientationPage,
                                               _legendAreaWizardPage,
                                               _nameWizardPage
                                           };
        }

        /// <summary>
        /// Builds one line per page: the 1-based number right-aligned to width 2, a tab, then the
        /// page name. For example, the third page gives " 3", a tab and its PageName.
        /// </summary>
        public List<string> GetDeveloperPageList()
        {
            var pageList = new List<string>();

            for (int i = 0; i < _legendConfigWizardPages.Count; i++)
            {
                pageList.Add(($"{i + 1,2}\t{_legendConfigWizardPages[i].PageName}"));
            }

            return pageList;
        }

        public IWizardPage GetStartupPage()
        {
            return _classPage;
        }

        /// <summary>
        /// The cast throws InvalidCastException for a page of another type. The number and total
        /// are written to the page being left, not to the one returned. From the last page, index 4
        /// gives newIndex 5, which equals Count 5, so null means there is no next page. A page not
        /// in the list gets IndexOf -1, number 0, and the first page is returned.
        /// </summary>
        public IWizardPage GetNextPage(IWizardPage currentPage)
        {
            var pageIndex = _legendConfigWizardPages.IndexOf((LegendConfigWizardPage)currentPage);
            var page = ((LegendConfigWizardPage)currentPage);
            page.CurrentPageNumber = pageIndex + 1;
            page.MaxPageNumbers = _legendConfigWizardPages.Count;

            var newIndex = pageIndex + 1;

            if (newIndex >= _legendConfigWizardPages.Count)
                return null;
            else
                return _legendConfigWizardPages[newIndex];
        }

        /// <summary>
        /// From the first page, newIndex is -1, so null is returned. A page not in the list gives
        /// -2, which also returns null.
        /// </summary>
        public IWizardPage GetPreviousPage(IWizardPage currentPage)
        {
            var pageIndex = _legendConfigWizardPages.IndexOf((LegendConfigWizardPage)currentPage);
            var page = ((LegendConfigWizardPage)currentPage);
            page.CurrentPageNumber = pageIndex + 1;
            page.MaxPageNumbers = _legendConfigWizardPages.Count;

            var newIndex = pageIndex - 1;

            if (newIndex < 0)
                return null;
            else
                return _legendConfigWizardPages[newIndex];
        }

        /// <summary>
        /// pageNumber is 1-based. A value of 0, or one above Count, makes the list indexer throw
        /// ArgumentOutOfRangeException. IndexOf recovers pageNumber - 1, so CurrentPageNumber ends
        /// up equal to pageNumber.
        /// </summary>
        public IWizardPage GetPage(int pageNumber)
        {
            var page = _legendConfigWizardPages[pageNumber - 1]; // array is 0 based, page numbers start with 1
            var pageIndex = _legendConfigWizardPages.IndexOf(page);

            page.CurrentPageNumber = pageIndex + 1;
            page.MaxPageNumbers = _legendConfigWizardPages.Count;

            return page;
        }

        public event EventHandler PageCompletedStatusChanged;

        /// <summary>
        /// Lets a page ask the host to advance by raising RequestNextPage.
        /// </summary>
        public void GoToNextPage()
        {
            OnRequestNextPage();
        }

        public event EventHandler RequestNextPage;

        public event EnableNextButtonHandler EnableNextButtonEvent;

        /// <summary>
        /// Gets the Name of the Wizard to be shown on the form caption.
        /// </summary>
        public string WizardName { get { return PlantToolsResources.Legend_WizardName; } }

        /// <summary>
        /// Disposes nothing itself; it only drops the data source reference, and only when the
        /// configurations manager is also set.
        /// </summary>
        public void Dispose()
        {
            if (_legendConfigsMng != null && _extDataSource != null)
            {
                _extDataSource = null;
            }
        }

        internal IPlantProject_ Project { get; }
        // LegendConfig needs to go through the wizard page class for the instance so it's public
        public LegendConfiguration LegendConfig { get; }

        /// <summary>
        /// Depth-first, pre-order: the class goes in first, then each derived subtree. For A with
        /// derived B and C, where B has derived D, the list becomes A, B, D, C.
        /// </summary>
        internal void GetAllDerivedClasses(IClassDefinition clsDef, ref List<IClassDefinition> subclasses)
        {
            subclasses.Add(clsDef);
            IEnumerable<IClassDefinition> derivedClasses = clsDef.GetDerivedClasses();
            foreach (IClassDefinition DerivedClass in derivedClasses)
                GetAllDerivedClasses(DerivedClass, ref subclasses);
        }

        /// <summary>
        /// Walks up the BaseClass chain and stops before the class named PnPBase, which is not
        /// added. The chain must reach that name, because a null BaseClass before it throws when
        /// Name is read.
        /// </summary>
        internal void GetAllParentClasses(IClassDefinition clsDef, ref List<IClassDefinition> subclasses)
        {
            subclasses.Add(clsDef);
            var parentClass = clsDef.BaseClass;

            if (!parentClass.Name.Equals("PnPBase"))
                GetAllParentClasses(parentClass, ref subclasses);
        }

        /// <summary>
        /// Maps each property name to its localized display name, keeping the first occurrence. The
        /// given class is visited first, so its own display name wins over a derived class's
        /// property of the same name.
        /// </summary>
        internal Dictionary<string, string> GetAllProperties(IClassDefinition clsDef, bool includeDerivedClasses = false)
        {
            var propDefs = new Dictionary<string, string>();

            var classDefs = new List<IClassDefinition>();

            if (includeDerivedClasses)
                GetAllDerivedClasses(clsDef, ref classDefs);
            else
                classDefs.Add(clsDef);

            foreach (var cdef in classDefs)
            {
                var props = cdef.Properties;
                foreach (IClassPropertyDefinition pdef in props)
                {
                    if (!propDefs.ContainsKey(pdef.Name))
                        propDefs.Add(pdef.Name, pdef.LocalizedDisplayName);
                }
            }

            return propDefs;
        }

        /// <summary>
        /// Same as GetAllProperties, but it follows the base-class chain. The given class comes
        /// first, so its display names win over those inherited with the same property name.
        /// </summary>
        internal Dictionary<string, string> _GetAllProperties(IClassDefinition clsDef, bool includeParentClasses = false)
        {
            var propDefs = new Dictionary<string, string>();

            var classDefs = new List<IClassDefinition>();

            if (includeParentClasses)
                GetAllParentClasses(clsDef, ref classDefs);
            else
                classDefs.Add(clsDef);

            foreach (IClassDefinition cdef in classDefs)
            {
                var props = cdef.Properties;
                foreach (IClassPropertyDefinition pdef in props)
                {
                    if (!propDefs.ContainsKey(pdef.Name))
                        propDefs.Add(pdef.Name, pdef.LocalizedDisplayName);
                }
            }

            return propDefs;
        }

        internal IExpressToolsUtils ExpressToolsUtils { get; }

        internal List<string> Lists { get; }

        private void OnWizardPage_CompletedStatusChange(object sender, EventArgs e)
        {
            PageCompletedStatusChanged?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnRequestNextPage()
        {
            RequestNextPage?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raises EnableNextButtonEvent with args carrying isEnabled; it does nothing when no
        /// handler is attached.
        /// </summary>
        public void EnableNextButton(bool isEnabled)
        {
            EnableNextButtonEvent?.Invoke(new EnableNextButtonArgs(isEnabled));
        }
    }
}
