/*
 * Holds the symbols palette UI state: class-tree visibility, view mode, image size, splitter
 * ratio, hidden symbols and sort mode. ConfigsBase stores it as XML under the SymbolsPaletteState
 * root. Load reads the settings file if it exists, otherwise builds defaults, then takes a
 * snapshot in SaveCopy through Clone. HasChanges compares the live object with that snapshot
 * through the overloaded != operator, which ends in Compare, and ApplyChanges calls Save only when
 * a difference is reported. Every constructor call replaces the shared Instance, and Clone puts
 * the previous one back.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Data.SQLite;

using FenroNor.PlantToolLogger;
using log4net;

using FenroNor.PlantToolsCommon;

using Autodesk.ProcessPower.ProjectManager ;
using FenroNor.AcPlant.Project;

using FenroNor.PlantProjectConfig;



using FenroNor.PlantProjectConfig.Configs.SymbolsPalette.Enum;


namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig
{
   /// <summary>
   /// Stores the state of the symbols palette (UI state and palette-specific settings).
   /// </summary>
   [Serializable]
   [XmlRoot( @"SymbolsPaletteState" )]
   public class SymbolsPaletteStateV1 : ConfigsBase 
   {
   	/// <summary>
   	/// Main config file name
   	/// </summary>
   	public const string SymbolsPaletteStateConfigurationFile = @"SymbolsPaletteState.xml" ;

   	/// <summary>
   	/// Settings identifier handed to the ConfigsBase constructor together with FileName and
   	/// ActualSettingsVersion.
   	/// </summary>
   	public static readonly Guid _settingsId = new Guid( "50d66260-5561-4941-999f-719c1e51c2e1" ) ;
   	
   	/// <summary>
   	/// Load and Clone write this into SettingsVersion, so loaded and cloned objects carry version 1
   	/// whatever the file held.
   	/// </summary>
   	public const int ActualSettingsVersion = 1 ;
   	
   	private bool _isLoaded = false ;
   	private static ILog Log
      {
        get
        {
          return LogHelper.Log();
        }
      }
      
      /// <summary>
      /// Defaults used when no settings file exists. FileName is evaluated on every construction,
      /// so the path follows the current project folder.
      /// </summary>
      public SymbolsPaletteStateV1() : base( _settingsId, FileName, ActualSettingsVersion )
      {
      	ShowClassesTree = true ;
      	ViewMode = ViewModes.IconOnly ;
      	SymbolImageSize = SymbolImageSizes.Size4 ;
      	RelativeSplitterDistance = 0.5 ;
      	ShowHiddenSymbols = false ;
      	HiddenSymbols = new List<string>() ;
      
      	// Every construction, including the ones made by Load, replaces the shared Instance;
      	// Clone restores the previous one.
      	_instance = this ;
      }
      
      private static SymbolsPaletteStateV1 _instance = null ;
      /// <summary>
      /// Creates a default-valued state on first access; nothing is read from the settings file
      /// here.
      /// </summary>
      public static SymbolsPaletteStateV1 Instance
      {
      	get
      	{
      		if ( _instance == null )
      			_instance = new SymbolsPaletteStateV1() ;
      
      		return _instance ;
      	}
      }


		public bool ShowClassesTree { get; set; } 

		public ViewModes ViewMode { get; set; }

		public SymbolImageSizes SymbolImageSize { get; set; }

		public double RelativeSplitterDistance { get; set; }

		public bool ShowHiddenSymbols { get; set; }

		public List<string> HiddenSymbols { get; set; }

		public SymbolsSortMode SortMode { get; set; }

		[XmlIgnore]
		public bool IsLoaded
		{
			get { return _isLoaded ; }
			set { _isLoaded = value ; }
		}

		private static string _fileName = null ;

		/// <summary>
		/// A difference in any compared property makes this true. A missing SaveCopy also counts:
		/// Equals(this, null) is false, so != is true. When nothing differs, AreTablesMissing
		/// decides, and it returns false.
		/// </summary>
		public bool HasChanges()
		{
			bool result = this != SaveCopy ;
			return result == false ? AreTablesMissing() : result ;
		}

		public bool AreTablesMissing()
		{
			return false ;
		}

		public bool HasErrors()
		{
			return false ;
		}

		public void MakeSaveCopy()
		{
			SaveCopy = Clone( true ) ;
		}

		public bool IsValid()
		{
			return true ;
		}

		/// <summary>
		/// The constructor overwrites _instance, so the current value is saved first and restored
		/// after construction. Cloning therefore leaves the shared Instance unchanged.
		/// </summary>
		public SymbolsPaletteStateV1 Clone( bool makeSaveCopy = false )
		{
			SymbolsPaletteStateV1 current = _instance ;
			SymbolsPaletteStateV1 instance = new SymbolsPaletteStateV1() ;
			_instance = current ;

			instance.AssignFrom( this, makeSaveCopy ) ;
			instance.SettingsVersion = ActualSettingsVersion ;

			return instance ;
		}

      /// <summary>
      /// HiddenSymbols is rebuilt as a new list, so adding or removing entries on one object does
      /// not change the other.
      /// </summary>
      public void AssignFrom( SymbolsPaletteStateV1 src, bool makeSaveCopy = false )
      {
			ShowClassesTree = src.ShowClassesTree ;
			ViewMode = src.ViewMode ;
			SymbolImageSize = src.SymbolImageSize ;
			RelativeSplitterDistance = src.RelativeSplitterDistance ;
			ShowHiddenSymbols = src.ShowHiddenSymbols ;
			SortMode = src.SortMode ;

			if ( src.HiddenSymbols != null )
			{
				HiddenSymbols = new List<string>() ;
				foreach ( string item in src.HiddenSymbols )
					HiddenSymbols.Add( item.StringCopy() ) ;
			}
			else
			{
				HiddenSymbols = null ;
			}
			
			SettingsVersion = src.SettingsVersion ;
      }

		/// <summary>
		/// prjDbChanges is only OR-ed with false here, so it keeps the caller's value. The return
		/// value tells whether a save was triggered.
		/// </summary>
		public bool ApplyChanges( Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave )
		{
			bool hasChanges = HasChanges() ;
			bool hasPrjDbChanges = false ;

			if ( hasChanges )
				Save() ;

			prjDbChanges = prjDbChanges || hasPrjDbChanges ;

			return hasChanges ;
		}

		/// <summary>
		/// The six scalar properties must match exactly; RelativeSplitterDistance uses plain double
		/// equality. Hidden symbols must have equal counts, and every item of second must occur in
		/// this list, so order is ignored: ["A","B"] equals ["B","A"].
		/// </summary>
		public bool Compare( SymbolsPaletteStateV1 second )
		{
			if ( second == null )
				return false ;

			// Compare normal properties
			if ( ShowClassesTree != second.ShowClassesTree )
				return false ;
			if ( ViewMode != second.ViewMode )
				return false ;
			if ( SymbolImageSize != second.SymbolImageSize )
				return false ;
			if ( RelativeSplitterDistance != second.RelativeSplitterDistance )
				return false ;
			if ( ShowHiddenSymbols != second.ShowHiddenSymbols )
				return false ;
			if ( SortMode != second.SortMode )
				return false ;

			// Compare lists
			if ( HiddenSymbols.Count != second.HiddenSymbols.Count )
				return false ;

			foreach ( string item in second.HiddenSymbols )
			{
				if ( !HiddenSymbols.Contains( item ) )
					return false ;
			}

			return true ;
		}

		/// <summary>
		/// Compares two objects if they have equal object content
		/// </summary>
		public static bool Equals( object first, object second )
		{
			if ( first == null && second == null )
				return true ;

			if ( first == null )
				return false ;

			if ( second == null )
				return false ;

			return ( ( SymbolsPaletteStateV1 )first ).Compare( ( SymbolsPaletteStateV1 ) second ) ;
		}

		/// <summary>
		/// Any argument that is not a SymbolsPaletteStateV1, including null, gives false.
		/// </summary>
		public override bool Equals( object second )
		{
			if ( second == null )
				return false ;

			if ( second is SymbolsPaletteStateV1 )
				return Compare( ( SymbolsPaletteStateV1 ) second ) ;

			return false ;
		}

		/// <summary>
		/// Compare operator ==
		/// </summary>
		public static bool operator == ( SymbolsPaletteStateV1 first, SymbolsPaletteStateV1 second )
		{
			return Equals( first, second ) ;
		}

		/// <summary>
		/// Compare operator !=
		/// </summary>
		public static bool operator != ( SymbolsPaletteStateV1 first, SymbolsPaletteStateV1 second )
		{
			return ! Equals( first, second ) ;
		}

		/// <summary>
		/// Override of GetHashCode for object comparison
		/// </summary>
		public override int GetHashCode()
		{
			// Each field is folded in as result * 3 XOR its hash; multiplication binds first. For
			// ShowClassesTree = true the first step is 7 * 3 = 21, and 21 ^ 1 = 20. Hidden symbols
			// are folded in list order.
			int result = 7 ;
			result = result * 3 ^ ShowClassesTree.GetHashCode() ;
			result = result * 3 ^ ViewMode.GetHashCode() ;
			result = result * 3 ^ SymbolImageSize.GetHashCode() ;
			result = result * 3 ^ RelativeSplitterDistance.GetHashCode() ;
			result = result * 3 ^ ShowHiddenSymbols.GetHashCode() ;
			result = result * 3 ^ SortMode.GetHashCode() ;

			if ( HiddenSymbols != null )
			{
				foreach ( string item in HiddenSymbols )
				{
					result = result * 3 ^ ( item == null ? 0 : item.GetHashCode() ) ;
				}
			}

			return result ;
		}

      [XmlIgnore]
      public SymbolsPaletteStateV1 SaveCopy { get; set; }

		/// <summary>
		/// Recomputed from the current project folder on every read, and the result is also stored
		/// in the shared _fileName.
		/// </summary>
		[XmlIgnore]
		public static string FileName
		{
			get
			{
				_fileName = Path.Combine( SymbolsPaletteIO.ProjectSymbolsPaletteSettingsFolder, SymbolsPaletteStateConfigurationFile ) ;
				return _fileName ;
			}
		}
		
		[XmlIgnore]
		public string InternalFileName
		{
			// Reading always returns the recomputed FileName; the setter only writes the shared
			// _fileName field.
			get { return FileName ; }
            set { _fileName = value ; }
		}

		/// <summary>
		/// Loads the symbols palette state from its settings file
		/// and stores a copy as SaveCopy.
		/// </summary>
		public SymbolsPaletteStateV1 Load()
		{
			// If ConfigsBase.FileExists finds the file, it is deserialized and IsLoaded is set;
			// otherwise a default object is built. If an exception is thrown, config stays null,
			// so null is returned and no SaveCopy is made.
			SymbolsPaletteStateV1 config = null ;

			try
			{
				string fileName = FileName ;
				if ( ConfigsBase.FileExists( fileName ) )
				{
					config = this.FromXmlFile<SymbolsPaletteStateV1>( fileName, false ) ;
					config.IsLoaded = true ;
				}
				else
				{
					config = new SymbolsPaletteStateV1() ;
				}
			}
			catch ( Exception ex )
			{
				Log.Error( "[Load] - ex", ex ) ;
			}

			if ( config != null )
			{
				// The version is set before the snapshot, so SaveCopy carries the same version as
				// the returned object.
				config.SettingsVersion = ActualSettingsVersion ;
				config?.MakeSaveCopy() ;
			}

			return config ;
		}

		/// <summary>
		/// Nothing to write to the project file or project database.
		/// </summary>
		public void Save()
		{
		}
		
      /// <summary>
      /// Reports no additional setting files and leaves the list as given.
      /// </summary>
      public override bool GetAdditionalSettingFiles( ref List<string> additionalSettingFiles, bool forDownload = false )
      {
      	return false;
      }
   }
}
