/*
 * Drives a link configuration wizard. One coordinator builds every page up front and chooses
 * between a 17-page spec-driven sequence and a 5-page non-spec-driven sequence from the runtime
 * type of the configuration it holds. It answers next, previous and jump requests by position in
 * that sequence. Pages reach the shared configuration, project, configuration manager and lazily
 * registered data source through the coordinator, and each completion change is relayed to the
 * host as one event. The shared base page supplies default page behaviour, holds its position for
 * display and pairs message boxes with logging.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantSpecDrivenCommon.Wizard.NSdc;
using FenroNor.PlantSpecDrivenCommon.Wizard.Sdc;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon.Wizard;
using log4net;
using System.Windows.Forms;
using Enums = FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums;
using SpecDrivenLinkConfig = FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;
using NonSpecDrivenLinkConfig = FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.NonSpecDrivenLinkConfig;

namespace FenroNor.PlantSpecDrivenCommon.Wizard
{
    // -------------------------------- Class LinkConfigWizard ----------------------
    /// <summary>
    /// This class contains all pages of the Link Configuration wizard
    /// and handles navigation among the pages
    /// </summary>
    public class LinkConfigWizard : IWizard, IDisposable
    {
        #region Data members
        /// <summary>
        /// Logger for LinkConfigWizard and all its child classes.
        /// </summary>
        private static ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }

        /// <summary>
        /// Set by the constructor and replaced by CreateNewConfiguration. Its runtime type alone
        /// decides which page sequence is active, and a null value selects the non-spec-driven
        /// sequence.
        /// </summary>
        private SpecDrivenBaseConfiguration _config;

        /// <summary>
        /// Shared first page. It is the startup page and the first entry of both page sequences.
        /// </summary>
        private readonly WizardPage01_LinkType _wizardPage01_LinkType;

        /// <summary>
        /// Spec-driven pages. Every page is built in the constructor, whether or not its sequence
        /// is ever shown.
        /// </summary>
        private readonly Sdc.WizardPage02_DataSource _sdc_WizardPage02_DataSource;
        private readonly Sdc.WizardPage03_Class _sdc_WizardPage03_Class;
        private readonly Sdc.WizardPage04_ExternalTable _sdc_WizardPage04_ExternalTable;
        private readonly Sdc.WizardPage05_LinkedFields _sdc_WizardPage05_LinkedFields;
        private readonly Sdc.WizardPage06_MappedFields _sdc_WizardPage06_MappedFields;
        private readonly Sdc.WizardPage07_SizeMappedFields _sdc_WizardPage07_SizeMappedFields;
        private readonly Sdc.WizardPage08_CatalogDataViewerConfig _sdc_WizardPage08_CatalogDataViewerConfig;
        private readonly Sdc.WizardPage09_Image _sdc_WizardPage09_Image;
        private readonly Sdc.WizardPage10_MiscellaneousSettings _sdc_WizardPage10_MiscellaneousSettings;
        private readonly Sdc.WizardPage11_SpecialSymbolTreatment _sdc_WizardPage11_SpecialSymbolTreatment;
        private readonly Sdc.WizardPage12_AutoPipe _sdc_WizardPage12_AutoPipe;
        private readonly Sdc.WizardPage13_OpposingFlanges _sdc_WizardPage13_OpposingFlanges;
        private readonly Sdc.WizardPage14_NPORules _sdc_WizardPage14_NPORules;
        private readonly Sdc.WizardPage15_PID3DRelationships _sdc_WizardPage15_PID3DRelationships;
        private readonly Sdc.WizardPage16_AttributeFlow _sdc_WizardPage16_AttributeFlow;
        private readonly Sdc.WizardPage17_Name _sdc_WizardPage17_Name;

        /// <summary>
        /// Non-spec-driven pages, numbered 02 to 05 after the shared first page.
        /// </summary>
        private readonly NSdc.WizardPage02_PIDClass _nsdc_WizardPage02_PIDClass;
        private readonly NSdc.WizardPage03_P3DClass _nsdc_WizardPage03_P3DClass;
        private readonly NSdc.WizardPage04_PIDP3DRelationships _nsdc_WizardPage04_PIDP3DRelationships;
        private readonly NSdc.WizardPage05_Name _nsdc_WizardPage05_Name;

        /// <summary>
        /// Cached data source from the configuration manager. While it is non-null, this wizard is
        /// registered as a user of it under its path; Dispose, or a path change seen by the
        /// ExternalDataSource getter, unregisters it.
        /// </summary>
        private FenroNor.ElriTor.ExternalData.ExternalDataSource _extDataSource;

        /// <summary>
        /// Fixed at construction. _configsMng hands out data source registrations for this wizard
        /// and takes them back.
        /// </summary>
        private readonly FenroNor.ElriTor.IPlantProject_ _project;
        private readonly IConfigsManager _configsMng;
        private readonly bool _allowAddingNewPropertiesForMappedFields;

        /// <summary>
        /// When true, GetDeveloperPageList returns null instead of a page listing.
        /// </summary>
        private readonly bool _isNewConfiguration;

        /// <summary>
        /// Ordered page sequences. A page's index plus one is the page number shown to the user, so
        /// reordering the list initializers in the constructor renumbers the pages and changes
        /// navigation order.
        /// </summary>
        private readonly List<LinkConfigWizardPage> _sdc;
        private readonly List<LinkConfigWizardPage> _nsdc;
        #endregion Data members

        #region ctor

        /// <summary>
        /// Builds all 21 page objects eagerly and wires each one's CompletedStatusChanged to a
        /// single relay handler. If config is null, the non-spec-driven sequence is active until a
        /// configuration is created.
        /// </summary>
        public LinkConfigWizard(FenroNor.ElriTor.IPlantProject_ project, IConfigsManager configsMng, SpecDrivenBaseConfiguration config, bool allowAddingNewPropertiesForMappedFields, bool isNewConfiguration)
        {
            // set members
            _project = project;
            _configsMng = configsMng;
            _config = config;
            _isNewConfiguration = isNewConfiguration;
            _allowAddingNewPropertiesForMappedFields = allowAddingNewPropertiesForMappedFields;

            // create pages
            _wizardPage01_LinkType = new WizardPage01_LinkType(this);
            // Every page below is created with this wizard as owner and subscribed the same way. A
            // page left unsubscribed could change its completed state without the host hearing of
            // it.
            _wizardPage01_LinkType.CompletedStatusChanged += OnWizardPage_CompletedStatusChange;

            _sdc_WizardPage02_DataSource = new Sdc.WizardPage02_DataSource(this);
            _sdc_WizardPage02_DataSource.CompletedStatusChanged += OnWizardPage_CompletedStatusChange;

            _sdc_WizardPage03_Class = new Sdc.WizardPage03_Class(this);
            _sdc_WizardPage03_Class.CompletedStatusChanged += OnWizardPage_CompletedStatusChange;

            _sdc_WizardPage04_ExternalTable = new Sdc.WizardPage04_ExternalTable(this);
            _sdc_WizardPage04_ExternalTable.CompletedStatusChanged += OnWizardPage_CompletedStatusChange;

            _sdc_WizardPage05_LinkedFields = new Sdc.WizardPage05_LinkedFields(this);
            _sdc_WizardPage05_LinkedFields.CompletedStatusChanged += OnWizardPage_CompletedStatusChange;

            _sdc_WizardPage06_MappedFields = new Sdc.WizardPage06_MappedFields(this);
            _sdc_WizardPage06_MappedFields.CompletedStatusChanged += OnWizardPage_CompletedStatusChange;

            _sdc_WizardPage07_SizeMappedFields = new Sdc.WizardPage07_SizeMappedFields(this);
            _sdc_WizardPage07_SizeMappedFields.CompletedStatusChanged += OnWizardPage_CompletedStatusChange;

            _sdc_WizardPage08_CatalogDataViewerConfig = new Sdc.WizardPage08_CatalogDataViewerConfig(this);
            _sdc_WizardPage08_CatalogDataViewerConfig.CompletedStatusChanged += OnWizardPage_CompletedStatusChange;

            _sdc_WizardPage09_Image = new Sdc.WizardPage09_Image(this);
            _sdc_WizardPage09_Image.CompletedStatusChanged += OnWizardPage_CompletedStatusChange;

            _sdc_WizardPage10_MiscellaneousSettings = new Sdc.WizardPage10_MiscellaneousSettings(this);
            _sdc_WizardPage10_MiscellaneousSettings.CompletedStatusChanged += OnWizardPage_CompletedStatusChange;

            _sdc_WizardPage11_SpecialSymbolTreatment = new Sdc.WizardPage11_SpecialSymbolTreatment(this);
            _sdc_WizardPage11_SpecialSymbolTreatment.CompletedStatusChanged += OnWizardPage_CompletedStatusChange;

            _sdc_WizardPage12_AutoPipe = new Sdc.WizardPage12_AutoPipe(this);
            _sdc_WizardPage12_AutoPipe.CompletedStatusChanged += OnWizardPage_CompletedStatusChange;

            _sdc_WizardPage13_OpposingFlanges = new Sdc.WizardPage13_OpposingFlanges(this);
            _sdc_WizardPage13_OpposingFlanges.CompletedStatusChanged += OnWizardPage_CompletedStatusChange;

            _sdc_WizardPage14_NPORules = new Sdc.WizardPage14_NPORules(this);
            _sdc_WizardPage14_NPORules.CompletedStatusChanged += OnWizardPage_CompletedStatusChange;

            _sdc_WizardPage15_PID3DRelationships = new Sdc.WizardPage15_PID3DRelationships(this);
            _sdc_WizardPage15_PID3DRelationships.CompletedStatusChanged += OnWizardPage_CompletedStatusChange;

            _sdc_WizardPage16_AttributeFlow = new Sdc.WizardPage16_AttributeFlow(this);
            _sdc_WizardPage16_AttributeFlow.CompletedStatusChanged += OnWizardPage_CompletedStatusChange;

            _sdc_WizardPage17_Name = new Sdc.WizardPage17_Name(this);
            _sdc_WizardPage17_Name.CompletedStatusChanged += OnWizardPage_CompletedStatusChange;

            _nsdc_WizardPage02_PIDClass = new NSdc.WizardPage02_PIDClass(this);
            _nsdc_WizardPage02_PIDClass.CompletedStatusChanged += OnWizardPage_CompletedStatusChange;

            _nsdc_WizardPage03_P3DClass = new NSdc.WizardPage03_P3DClass(this);
            _nsdc_WizardPage03_P3DClass.CompletedStatusChanged += OnWizardPage_CompletedStatusChange;

            _nsdc_WizardPage04_PIDP3DRelationships = new NSdc.WizardPage04_PIDP3DRelationships(this);
            _nsdc_WizardPage04_PIDP3DRelationships.CompletedStatusChanged += OnWizardPage_CompletedStatusChange;

            _nsdc_WizardPage05_Name = new NSdc.WizardPage05_Name(this);
            _nsdc_WizardPage05_Name.CompletedStatusChanged += OnWizardPage_CompletedStatusChange;


            // order wizard pages (sdc)
            _sdc = new List<LinkConfigWizardPage>
                {
                    _wizardPage01_LinkType,
                    _sdc_WizardPage02_DataSource,
                    _sdc_WizardPage03_Class,
                    _sdc_WizardPage04_ExternalTable,
                    _sdc_WizardPage05_LinkedFields,
                    _sdc_WizardPage06_MappedFields,
                    _sdc_WizardPage07_SizeMappedFields,
                    _sdc_WizardPage08_CatalogDataViewerConfig,
                    _sdc_WizardPage09_Image,
                    _sdc_WizardPage10_MiscellaneousSettings,
                    _sdc_WizardPage11_SpecialSymbolTreatment,
                    _sdc_WizardPage12_AutoPipe,
                    _sdc_WizardPage13_OpposingFlanges,
                    _sdc_WizardPage14_NPORules,
                    _sdc_WizardPage15_PID3DRelationships,
                    _sdc_WizardPage16_AttributeFlow,
                    _sdc_WizardPage17_Name
                };


            // order wizard pages (nsdc)
            _nsdc = new List<LinkConfigWizardPage>
                {
                    _wizardPage01_LinkType,
                    _nsdc_WizardPage02_PIDClass, 
                    _nsdc_WizardPage03_P3DClass,
                    _nsdc_WizardPage04_PIDP3DRelationships,
                    _nsdc_WizardPage05_Name
                };
        }

        #endregion ctor

        #region Properties
        /// <summary>
        /// The sequence is chosen on each read. After CreateNewConfiguration switches the
        /// configuration type, the next navigation call follows the other list.
        /// </summary>
        private List<LinkConfigWizardPage> LinkConfigWizardPages
        {
            get 
            {
                // SpecDrivenConfig is an 'as' cast, so it is non-null only when _config is a
                // SpecDrivenLinkConfiguration.
                if (SpecDrivenConfig != null)
                    return _sdc;

                return _nsdc;
            }
        }

        /// <summary>
        /// Lists the active sequence as a number right-aligned to two characters, a tab and the
        /// page name; for example the third page gives " 3\tName". A page whose PageName is null,
        /// as in the base class, yields just the number and the tab.
        /// </summary>
        public List<string> GetDeveloperPageList()
        {
            // New configurations get no listing at all, so callers must handle null.
            if (_isNewConfiguration)
            {
                return null;
            }
            else
            {
                var pages = LinkConfigWizardPages;
                var result = new List<string>();
                for (var i = 0; i < pages.Count; i++)
                {
                    result.Add(string.Format("{0,2}\t{1}", i + 1, pages[i].PageName));
                }
                return result;
            }
        }

        #region Events and Handlers

        /// <summary>
        /// Raised whenever any page in either sequence raises CompletedStatusChanged. The sender is
        /// this wizard, not the page.
        /// </summary>
        public event EventHandler PageCompletedStatusChanged;

        /// <summary>
        /// Raised through GoToNextPage, so a page can ask the host to advance without a button
        /// click.
        /// </summary>
        public event EventHandler RequestNextPage;



        /// <summary>
        /// Raised by EnableNextButton with the requested state wrapped in EnableNextButtonArgs.
        /// </summary>
        public event EnableNextButtonHandler EnableNextButtonEvent;

        public void GoToNextPage()
        {
            OnRequestNextPage();
        }


        #endregion Events and Handlers

        #region IWizard member

        /// <summary>
        /// Returns the shared first page, because both sequences begin with it.
        /// </summary>
        public IWizardPage GetStartupPage()
        {
            return _wizardPage01_LinkType;
        }

        /// <summary>
        /// Finds the current page by position in the active sequence and writes its own number and
        /// the sequence length onto it. It then returns the following page, or null after the last
        /// one; for example, from index 16 of the 17 spec-driven pages the next index 17 reaches
        /// the count, so null is returned.
        /// </summary>
        public IWizardPage GetNextPage(IWizardPage currentPage)
        {
            var pages = LinkConfigWizardPages;
            var page = (LinkConfigWizardPage)currentPage;
            var currentPageIndex = pages.IndexOf(page);

            // notify the page about the current position
            page.CurrentPageNumber = currentPageIndex + 1;
            // Only the page passed in is given its number here. The returned page gets its number
            // when it is later passed in itself or fetched through GetPage.
            page.MaxPageNumbers = pages.Count;

            var nextPageIndex = currentPageIndex + 1;
            return nextPageIndex >= pages.Count ? null : pages[nextPageIndex];
        }

        /// <summary>
        /// Mirrors GetNextPage: it writes the numbers onto the current page and returns the page
        /// before it. On the first page the index 0 gives -1, so the result is null.
        /// </summary>
        public IWizardPage GetPreviousPage(IWizardPage currentPage)
        {
            var pages = LinkConfigWizardPages;

            var page = (LinkConfigWizardPage)currentPage;
            System.Int32 currentPageIndex = pages.IndexOf(page);

            // notify the page about the current position
            page.CurrentPageNumber = currentPageIndex + 1;
            page.MaxPageNumbers = pages.Count;

            var prevPageIndex = currentPageIndex - 1;
            return prevPageIndex < 0 ? null : pages[prevPageIndex];
        }
              
        /// <summary>
        /// Jumps by one-based number, so pageNumber 1 is the first page. A number below 1 or above
        /// the active sequence length makes the list indexer throw ArgumentOutOfRangeException.
        /// </summary>
        public IWizardPage GetPage(int pageNumber)
        {
            var pages = LinkConfigWizardPages;
            var page = pages[pageNumber - 1];

            // Each page occurs once per list, so this index is pageNumber - 1 and the number
            // written equals pageNumber. Unlike the navigation methods, the returned page itself
            // is numbered.
            var currentPageIndex = pages.IndexOf(page);

            //notify the page about the current position
            page.CurrentPageNumber = currentPageIndex + 1;
            page.MaxPageNumbers = pages.Count;

            return page;
        }

		/// <summary>
		/// Makes the wizard aware the name of the wizard.
		/// Can be used by the wizard to make the wizard itself or wizard pages display this name.
		/// For example as title of the Cancel prompt.
		/// </summary>
		public string WizardName
		{
			// Resource text used as the caption of the pages' dialogs and as log text in
			// ShowError(Exception).
			get { return FenroNor.PlantToolResources.Resources.PlantToolsResources.WizardName; }
        }

        #endregion IWizard member
        #endregion Properties

        #region Event Handlers

        /// <summary>
        /// Shared handler for all pages. It drops the sender and raises the wizard's event with
        /// this wizard as sender, so a host handler learns only that some page changed.
        /// </summary>
        private void OnWizardPage_CompletedStatusChange(object sender, EventArgs e)
        {
            // relay the notification to the consumer of the IWizard
            if (PageCompletedStatusChanged != null)
            {
                PageCompletedStatusChanged(this, EventArgs.Empty);
            }
        }

        #endregion EventHandlers

        #region IDisposable member
        /// <summary>
        /// Releases the data-source registration taken by ExternalDataSource and disposes the pages.
        /// Clearing the field makes a second Dispose release nothing. If nothing was ever
        /// registered, no call is made.
        /// </summary>
        public void Dispose()
        {
            // tell ConfigsManager that the dataSource is not in use anymore
            if (_configsMng != null && _extDataSource != null)
            {
                // Unregisters under the cached path, pairing with the registration made in the
                // ExternalDataSource getter.
                _configsMng.UnregisterDataSourceUser(this, _extDataSource.Path);
                // Also makes a later read of ExternalDataSource register afresh rather than return
                // the released source.
                _extDataSource = null;
            }

            // The wizard form disposes only the page it shows at close; the others release their
            // language-change handler here.
            foreach (var page in _sdc)
                page.Dispose();
            // The shared first page is in both lists, so both loops reach it.
            foreach (var page in _nsdc)
                page.Dispose();
        }
        #endregion IDisposable member

        #region Members
        /// <summary>
        /// This property can be used by wizard pages and makes the wizard page 
        /// independent from the specific wizard default implementation.
        /// </summary>
        internal SpecDrivenBaseConfiguration Configuration
        {
            // Read on every access, so pages see whichever configuration CreateNewConfiguration
            // last installed.
            get { return _config; }
        }

        internal bool IsNewConfiguration
        {
            get
            {
                return _isNewConfiguration;
            }
        }

        /// <summary>
        /// This getter has side effects. Each read reconciles the cached source with the current
        /// configuration and registers or unregisters this wizard with the configuration manager as
        /// needed, so an object returned earlier can be released by a later read.
        /// </summary>
        internal FenroNor.ElriTor.ExternalData.ExternalDataSource ExternalDataSource
        {
            get
            {
                // Without a project the property yields null.
                if(_project == null )
                {
                    _extDataSource = null;
                }
                else if (_config != null && _config.LinkConfigType == Enums.ConfigurationType.SpecDriven)
                {
                    // Relies on a configuration of type SpecDriven being a
                    // SpecDrivenLinkConfiguration, because SpecDrivenConfig is dereferenced here.
                    // If the data source file name in the settings has changed since the source
                    // was fetched, the old registration is released first. Paths are compared with
                    // the path helper's equality rule rather than plain string equality.
                    if (_extDataSource != null && !FenroNor.PlantToolsCommon.PathHelper.AreFilePathsEqual(_extDataSource.Path, SpecDrivenConfig.DataSourceSettings.DataSourceFileNameInternal))
                    {
                        _configsMng.UnregisterDataSourceUser(this, _extDataSource.Path);
                        _extDataSource = null;
                    }

                    // Null both on first use and right after a path change, so a new registration
                    // is made for the current file name and data source type.
                    if (_extDataSource == null)
                    {
                        _extDataSource = _configsMng.GetDataSourceAndRegisterUser(this
                                                        , SpecDrivenConfig.DataSourceSettings.DataSourceFileNameInternal
                                                        , SpecDrivenConfig.DataSourceSettings.DataSourceType);
                    }
                }
                else
                {
                    // A non-spec-driven or missing configuration has no data source, so the cached
                    // field is cleared.
                    _extDataSource = null;
                }

                return _extDataSource;
            }
        }

        internal FenroNor.ElriTor.IPlantProject_ Project
        {
            get { return _project; }
        }

        internal IConfigsManager ConfigsManager
        {
            get { return _configsMng; }
        }

        /// <summary>
        /// At most one of this and NonSpecDrivenConfig is non-null, and both are null when _config
        /// is null.
        /// </summary>
        public SpecDrivenLinkConfig.SpecDrivenLinkConfiguration SpecDrivenConfig
        {
            get
            {
                return _config as SpecDrivenLinkConfig.SpecDrivenLinkConfiguration;
            }
        }

        public NonSpecDrivenLinkConfig.NonSpecDrivenLinkConfiguration NonSpecDrivenConfig
        {
            get
            {
                return _config as NonSpecDrivenLinkConfig.NonSpecDrivenLinkConfiguration;
            }
        }


        /// <summary>
        /// Looks up the configuration's base class by name in the database of
        /// project.PnIdProjectPart. It returns null when the project, that part or its database is
        /// missing, or when the base class name is empty. specDrivenConfig must be non-null
        /// whenever project is non-null, since its settings are read right after the project check.
        /// </summary>
        public static FenroNor.ElriTor.IClassDefinition GetLinkConfigClassDefinition(FenroNor.ElriTor.IPlantProject_ project, SpecDrivenLinkConfig.SpecDrivenLinkConfiguration specDrivenConfig)
        {
            FenroNor.ElriTor.IClassDefinition result = null;

            if (project != null &&
                !string.IsNullOrEmpty(specDrivenConfig.ClassSelectedSettings.BaseClassName) &&
                project.PnIdProjectPart != null &&
                project.PnIdProjectPart.Database != null)
            {
                result = project.PnIdProjectPart.Database.GetClassDefinition(specDrivenConfig.ClassSelectedSettings.BaseClassName);
            }
            return result;
        }

        /// <summary>
        /// Requires a spec-driven configuration whenever a project is set, because SpecDrivenConfig
        /// is passed straight to the static lookup.
        /// </summary>
        internal FenroNor.ElriTor.IClassDefinition LinkConfigClassDefinition
        {
            get
            {
                return GetLinkConfigClassDefinition(_project, SpecDrivenConfig);
            }
        }

        /// <summary>
        /// Looks up the fixed class name "HandValves". The result is null when the project, its
        /// PnIdProjectPart or its database is missing.
        /// </summary>
        internal FenroNor.ElriTor.IClassDefinition LinkConfigValveClassDefinition
        {
            get
            {
                FenroNor.ElriTor.IClassDefinition result = null;

                if (_project != null &&
                    _project.PnIdProjectPart != null &&
                    _project.PnIdProjectPart.Database != null)
                {
                    result = _project.PnIdProjectPart.Database.GetClassDefinition("HandValves");
                }
                return result;
            }
        }

        /// <summary>
        /// Looks up the class named by the external table setting. SpecDrivenConfig is read once
        /// _project passes its null check, so a spec-driven configuration is required whenever a
        /// project is set.
        /// </summary>
        internal FenroNor.ElriTor.IClassDefinition LinkConfigPartFamilySpecDefinition
        {
            get
            {
                FenroNor.ElriTor.IClassDefinition result = null;

                if (_project != null &&
                    !string.IsNullOrEmpty(SpecDrivenConfig.ExternalTableSettings.ExternalTableName) &&
                    _project.PnIdProjectPart != null &&
                    _project.PnIdProjectPart.Database != null)
                {
                    result = _project.PnIdProjectPart.Database.GetClassDefinition(SpecDrivenConfig.ExternalTableSettings.ExternalTableName);
                }
                return result;
            }
        }

        /// <summary>
        /// Same null-guarded lookup as the valve definition, for the fixed class name "PipeLines".
        /// </summary>
        internal FenroNor.ElriTor.IClassDefinition PipeLinesClassDefinition
        {
            get
            {
                FenroNor.ElriTor.IClassDefinition result = null;

                if (_project != null &&
                    _project.PnIdProjectPart != null &&
                    _project.PnIdProjectPart.Database != null)
                {
                    result = _project.PnIdProjectPart.Database.GetClassDefinition("PipeLines");
                }
                return result;
            }
        }


        /// <summary>
        /// Constructor flag handed to pages unchanged.
        /// </summary>
        internal bool AllowAddingNewPropertiesForMappedFields
        {
            get
            {
                return _allowAddingNewPropertiesForMappedFields;
            }
        }
        #endregion Other Members

        #region Other Methods

        /// <summary>
        /// Replaces the configuration with a fresh one. SpecDriven gives a spec-driven
        /// configuration, and every other enum value gives a non-spec-driven one.
        /// LinkConfigWizardPages and ExternalDataSource read _config on each access, so this
        /// switches the active page sequence and the data source at their next use.
        /// </summary>
        internal void CreateNewConfiguration(Enums.ConfigurationType configType)
        {
            if(configType == Enums.ConfigurationType.SpecDriven)
            {
                _config = SpecDrivenLinkConfig.SpecDrivenLinkConfiguration.CreateNew();
                return;
            }

            _config = NonSpecDrivenLinkConfig.NonSpecDrivenLinkConfiguration.CreateNew();
        }


        /// <summary>
        /// Virtual: an override replaces the raise unless it calls the base method.
        /// </summary>
        protected virtual void OnRequestNextPage()
        {
            if (RequestNextPage != null)
            {
                RequestNextPage(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Lets a page turn the host's Next button on or off. The call is dropped when no handler
        /// is attached.
        /// </summary>
        public void EnableNextButton(bool isEnabled)
        {
            if (EnableNextButtonEvent != null)
            {
                EnableNextButtonEvent(new EnableNextButtonArgs(isEnabled));  
            }
        }
        #endregion Members
    }

    // ----------------------- Class LinkConfigWizardPage ------------------------
    /// <summary>
    /// This UserControl is the base class of all wizard pages in the link config
    /// wizard
    /// </summary>
    public class LinkConfigWizardPage : UserControl, IWizardPage
    {
        /// <summary>
        /// Popup identifiers handed to GenericDialog, one per dialog kind. Each dialog helper below
        /// uses exactly one of them.
        /// </summary>
        private const int POPUP_SPECDRIVENCONFIG_WIZARD_ERROR_HAS_OCCURRED = 812;
        private const int POPUP_SPECDRIVENCONFIG_WIZARD_ERROR_MESSAGE_HAS_OCCURRED = 813;
        private const int POPUP_SPECDRIVENCONFIG_WIZARD_INFORMATION_HAS_OCCURRED = 814;
        private const int POPUP_SPECDRIVENCONFIG_WIZARD_QUESTION_YN = 815;

        /// <summary>
        /// Parameterless constructor that leaves _wizard null. SpecDrivenConfig,
        /// NonSpecDrivenConfig, Wizard and the dialog helpers need the constructor that takes the
        /// wizard.
        /// </summary>
        public LinkConfigWizardPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Owning wizard, set once. It is each page's route to the shared configuration, project
        /// and data source.
        /// </summary>
        private readonly LinkConfigWizard _wizard;

        /// <summary>
        /// Designer container. It stays null because InitializeComponent adds no components, and
        /// Dispose(bool) checks for that.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region Data Members
        /// <summary>
        /// Logger for LinkConfigWizardPage and all its child classes.
        /// </summary>
        private static ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }


        /// <summary>
        /// Position values written by the wizard's navigation methods. Both start at 1, so a page
        /// whose numbers were never written shows as page 1 of 1.
        /// </summary>
        private int _currentPageNumber = 1;
        private int _maxPageNumbers = 1;

        #endregion Data Members

        #region ctor
        public LinkConfigWizardPage(LinkConfigWizard wizard)
        {
            InitializeComponent();

            _wizard = wizard;
        }
        #endregion

        #region Properties
        public Control Control
        {
            get { return this; }
        }

        /// <summary>
        /// Base pages count as complete. An override whose answer can change should call
        /// RaiseCompletedStatusChangedEvent, which the wizard relays to the host.
        /// </summary>
        public virtual bool IsCompleted
        {
            get { return true; }
        }

        /// <summary>
        /// Null default. The base class supplies no description text.
        /// </summary>
        public virtual string PageDescription
        {
            get { return null; }
        }

        /// <summary>
        /// Hidden from designer serialization, so the designer never writes a page number into
        /// InitializeComponent. The value comes only from the wizard at run time.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int CurrentPageNumber
        {
            get { return _currentPageNumber; }
            set { _currentPageNumber = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int MaxPageNumbers
        {
            get { return _maxPageNumbers; }
            set { _maxPageNumbers = value; }
        }

        /// <summary>
        /// Null by default; GetDeveloperPageList shows this name after the page number.
        /// </summary>
        public virtual string PageName
        {
            get { return null; }
        }

        /// <summary>
        /// Formats the PageNumbers resource with the current number and the total, for example 3
        /// and 17 for the third spec-driven page. The getters are virtual, so overriding either
        /// number changes this text too.
        /// </summary>
        public virtual string PageNumber
        {
            get
            {
                return string.Format(FenroNor.PlantToolResources.Resources.PlantToolsResources.PageNumbers,
                                         CurrentPageNumber, MaxPageNumbers);
            }
        }

        public virtual string PageTitle
        {
            get { return null; }
        }

        public event EventHandler CompletedStatusChanged;
        public event EventHandler PageNumberChanged;
        #endregion Properties

        #region Methods
        /// <summary>
        /// Default IWizardPage hooks: entering does nothing, and leaving is always allowed by
        /// returning true.
        /// </summary>
        public virtual void OnEnterWizardPage()
        {
        }

        public virtual bool OnLeaveWizardPage()
        {
            return true;
        }
        #endregion Methods

        #region Members

        /// <summary>
        /// These forward to the wizard on every read, so a page sees a configuration swapped in by
        /// CreateNewConfiguration. Each is null when the configuration is of the other type.
        /// </summary>
        protected SpecDrivenLinkConfig.SpecDrivenLinkConfiguration SpecDrivenConfig
        {
            get { return _wizard.SpecDrivenConfig; }
        }

        protected NonSpecDrivenLinkConfig.NonSpecDrivenLinkConfiguration NonSpecDrivenConfig
        {
            get { return _wizard.NonSpecDrivenConfig; }
        }

        protected LinkConfigWizard Wizard
        {
            get { return _wizard; }
        }

        /// <summary>
        /// Checks for subscribers before raising. The wizard's constructor subscribes every page it
        /// builds.
        /// </summary>
        protected void RaiseCompletedStatusChangedEvent()
        {
            if (CompletedStatusChanged != null)
            {
                CompletedStatusChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises PageNumberChanged with this page as sender and empty args, when a handler is
        /// attached.
        /// </summary>
        protected void RaisePageNumberChangedEvent()
        {
            if (PageNumberChanged != null)
            {
                PageNumberChanged(this, EventArgs.Empty);
            }
        }

        #endregion Members

        #region Dialogs and Log Messages
        /// <summary>
        /// Displays an error message box and logs the exception.
        /// </summary>
        /// <param name="ex">Exception to be logged with the stack trace</param>
        protected void ShowError(Exception ex)
        {
            // Shows the dialog first, parented to the form hosting this page, and then logs the
            // exception under the wizard name. ParentForm is null while the page is not on a form.
            PlantToolsCommon.GenericDialog.ShowError(POPUP_SPECDRIVENCONFIG_WIZARD_ERROR_HAS_OCCURRED, 
                this.ParentForm, 
                _wizard.WizardName, 
                ex);

            Log.Error(_wizard.WizardName, ex);

        }

        /// <summary>
        /// Displays an error message box and logs the message.
        /// </summary>
        /// <param name="message">error message</param>
        protected void ShowError(string message)
        {
            // Same order for a plain message: dialog with its own popup identifier, then log.
            PlantToolsCommon.GenericDialog.ShowError(POPUP_SPECDRIVENCONFIG_WIZARD_ERROR_MESSAGE_HAS_OCCURRED, 
                this.ParentForm,
                _wizard.WizardName,
                message);

            Log.Error(message);
        }

        /// <summary>
        /// Displays an info message box and logs the message.
        /// </summary>
        /// <param name="message">info message</param>
        protected void ShowInfo(string message)
        {
            // Uses the information popup identifier, then writes the message to the log.
            PlantToolsCommon.GenericDialog.ShowInfo(POPUP_SPECDRIVENCONFIG_WIZARD_INFORMATION_HAS_OCCURRED, 
                this.ParentForm,
                _wizard.WizardName,
                message);

            Log.Error(message);
        }

        /// <summary>
        /// Displays a YES/No message box and logs the message.
        /// </summary>
        /// <param name="message"></param>
        /// <returns>user selection</returns>
        protected DialogResult ShowYesNoQuestion(string message)
        {
            // Logs before asking, so the question is recorded even if the dialog throws. It
            // returns the button the user chose.
            Log.Error(message);
            return PlantToolsCommon.GenericDialog.ShowYNQuestion(POPUP_SPECDRIVENCONFIG_WIZARD_QUESTION_YN, 
                this.ParentForm,
                _wizard.WizardName, 
                message);
        }

        #endregion Dialogs and Log Messages

        #region Windows Forms Designer
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Standard designer disposal: components are released only when called from Dispose,
            // not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // LinkConfigWizardPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.DoubleBuffered = true;
            this.Name = "LinkConfigWizardPage";
            this.ResumeLayout(false);

        }
        #endregion

        #endregion Windows Form Designer
    }

}
