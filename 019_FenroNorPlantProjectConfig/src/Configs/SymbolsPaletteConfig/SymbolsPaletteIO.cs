using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using log4net;
using Autodesk.ProcessPower.ProjectManager;

using FenroNor.AcPlant.Project;

using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig;

using FenroNor.PlantProjectConfig.Configs.SymbolsPalette.Enum;

using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig
{
/// <summary>
/// Helper class for the symbols palette. Provides paths and methods to determine, load and save
/// the images (custom pictures and caches) used by the symbols palette.
/// </summary>
public class SymbolsPaletteIO
{
/// <summary>
/// Relative folder (relative to the project root) where the symbols palette images are stored.
/// </summary>
public const string SymbolsPaletteProjectRelativeFolder = @"ACPlantTools\PlantExpressTools\SymbolsPalette\";

/// <summary>
/// Relative subfolder containing the custom images.
/// </summary>
public const string ProjectRelativeImagesFolder = SymbolsPaletteProjectRelativeFolder + @"Images\";

/// <summary>
/// File name key for the color scheme <see cref="FenroNor.ElriTor.ColorScheme.Dark"/>.
/// </summary>
public const string DarkSymbolImageKey = "Dark";
/// <summary>
/// File name key for the color scheme <see cref="FenroNor.ElriTor.ColorScheme.Light"/>.
/// </summary>
public const string LightSymbolImageKey = "Light";

/// <summary>
/// The full cache file name is this prefix plus the colour key plus ".dat", for example
/// "SymbolsPaletteCacheDark.dat".
/// </summary>
private const string CacheFileName = "SymbolsPaletteCache"; // + Key (Dark/Light) + .dat

private static ILog Log
{
	get { return LogHelper.Log() ; }
}

/// <summary>
/// Gets the symbols palette settings folder of the current project.
/// </summary>
public static string ProjectSymbolsPaletteSettingsFolder
{
	get
	{
		// Without an open project the relative folder is returned as is, so callers then resolve
		// it against the current working directory.
		string projectFolderPath = PlantProject_.ProjectFolderPath ;
		if ( string.IsNullOrEmpty( projectFolderPath ) )
			return SymbolsPaletteProjectRelativeFolder ;

		return Path.Combine( projectFolderPath, SymbolsPaletteProjectRelativeFolder ) ;
	}
}

/// <summary>
/// Gets the symbols palette image settings folder of the current project.
/// </summary>
public static string ProjectSymbolsPaletteSettingImagesFolder
{
	get
	{
		string projectFolderPath = PlantProject_.ProjectFolderPath ;  
		if ( string.IsNullOrEmpty( projectFolderPath ) )
			return ProjectRelativeImagesFolder ;

		return Path.Combine( projectFolderPath, ProjectRelativeImagesFolder ) ;
	}
}

/// <summary>
/// Any scheme that is not dark maps to the "Light" key, so this yields exactly two cache files per
/// project.
/// </summary>
private static string GetCacheFilePath( PlantProject project, ColorScheme colorScheme )
{
	string colorKey = colorScheme.IsDark() ? DarkSymbolImageKey : LightSymbolImageKey ;
	string fileName = CacheFileName + colorKey + ".dat" ;

	return Path.Combine( project.ProjectFolderPath, SymbolsPaletteProjectRelativeFolder, fileName ) ;
}

/// <summary>
/// Deletes both cache files (light + dark) of the given project if they exist.
/// </summary>
public static void DeleteCache( PlantProject project )
{
	if ( project == null )
		return ;

	// Every ColorScheme value is visited, so the light and dark cache files are both removed even
	// if further schemes map onto the same key.
	foreach ( ColorScheme colorScheme in Enum.GetValues( typeof( ColorScheme ) ) )
	{
		// File.Delete does not throw for a missing file; other failures such as a locked file are
		// ignored so the remaining schemes are still tried.
		try
		{
			File.Delete( GetCacheFilePath( project, colorScheme ) ) ;
		}
		catch ( Exception )
		{
		}
	}
}

/// <summary>
/// Checks whether a custom image exists at the given absolute path (either inside the project file
/// archive PlantTools.zip or as an explicit file in the file system).
/// </summary>
public static bool CustomImageExists( string imagePath )
{
	if ( string.IsNullOrEmpty( imagePath ) )
		return false ;

	// The archive is checked first; an explicit file with the same path also counts, so images
	// that were never moved into the archive are still found.
	return ConfigsBase.FileExists( imagePath ) ||
	       File.Exists( imagePath ) ;
}

/// <summary>
/// Loads a custom image from the given absolute path. This works for project files stored inside the
/// project file archive (PlantTools.zip) as well as for explicit files.
/// </summary>
public static Image LoadCustomImage( string imagePath )
{
	if ( string.IsNullOrEmpty( imagePath ) )
		return null ;

	try
	{
		// ReadFileBytes is relied on to serve both archive entries and plain files; any read or
		// decode failure yields null instead of an exception.
		return PlantToolsCommon.ImageProcessing.LoadImageSafeMode( ConfigsBase.ReadFileBytes( imagePath ) ) ;
	}
	catch ( Exception ex )
	{
		Log.WarnFormat( "Could not load the symbols palette image <{0}>. {1}", imagePath, ex.Message ) ;
		return null ;
	}
}

/// <summary>
/// Saves a custom image to the given absolute path. Project files are stored inside the
/// project file archive (PlantTools.zip), anything else is stored as an explicit file.
/// If the write to the archive fails, the image is still stored as an explicit file.
/// </summary>
public static bool SaveCustomImage( Image image, string imagePath )
{
	if ( image == null || string.IsNullOrEmpty( imagePath ) )
		return false ;

	byte[] imageData ;
	using ( MemoryStream data = new MemoryStream() )
	{
		// Images are always re-encoded as PNG, whatever their source format, to match the ".png"
		// names built below.
		image.Save( data, ImageFormat.Png ) ;
		imageData = data.ToArray() ;
	}

	try
	{
		// A false result from the archive write is returned as is; only an exception falls through
		// to the plain file write.
		return ConfigsBase.WriteFileBytes( imagePath, imageData ) ;
	}
	catch ( Exception ex )
	{
		Log.WarnFormat( "Could not store the symbols palette image <{0}> in PlantTools.zip, keeping it as a file. {1}", imagePath, ex.Message ) ;
	}

	string parentFolder = Path.GetDirectoryName( imagePath ) ;
	// The parent folder is created first because File.WriteAllBytes does not create missing
	// directories.
	if ( !string.IsNullOrEmpty( parentFolder ) && !Directory.Exists( parentFolder ) )
		Directory.CreateDirectory( parentFolder ) ;

	File.WriteAllBytes( imagePath, imageData ) ;

	return true ;
}

/// <summary>
/// Moves a custom image file into the project file archive (PlantTools.zip) and removes the
/// explicitly saved file. Does nothing if the file does not exist or is not a project file.
/// </summary>
public static void MoveCustomImageFileToZip( string imagePath )
{
	if ( string.IsNullOrEmpty( imagePath ) || !File.Exists( imagePath ) || !ConfigsBase.IsProjectFile( imagePath ) )
		return ;

	try
	{
		// The plain file is deleted only after the archive write reports success, so a failed
		// write never loses the image.
		if ( ConfigsBase.WriteFileBytes( imagePath, File.ReadAllBytes( imagePath ) ) )
			File.Delete( imagePath ) ;
	}
	catch ( Exception ex )
	{
		Log.WarnFormat( "Could not move the symbols palette image <{0}> into PlantTools.zip. {1}", imagePath, ex.Message ) ;
	}
}

/// <summary>
/// Deletes a custom image from the project file archive (PlantTools.zip) as well as from the
/// file system, if present.
/// </summary>
public static void DeleteCustomImage( string imagePath )
{
	if ( string.IsNullOrEmpty( imagePath ) )
		return ;

	try
	{
		// The entry is removed from the archive and the plain file is also deleted, because the
		// same image may exist in both places.
		if ( ConfigsBase.IsProjectFile( imagePath ) && ConfigsBase.FileExists( imagePath ) )
			ConfigsBase.RemoveFileFromZip( imagePath ) ;

		if ( File.Exists( imagePath ) )
			File.Delete( imagePath ) ;
	}
	catch ( Exception ex )
	{
		Log.WarnFormat( "Could not remove the symbols palette image <{0}>. {1}", imagePath, ex.Message ) ;
	}
}

/// <summary>
/// Gets the image file name for the custom image of the given identifier.
/// </summary>
public static string GetCustomImageName( string identifier )
{
	if ( identifier == null )
		return null ;

	return string.Format( "{0}.png", identifier ) ;
}

/// <summary>
/// Gets the image file name for the custom image of the given identifier and color scheme.
/// Images for the light color scheme don't have an additional identifier.
/// </summary>
public static string GetCustomImageName( string identifier, ColorScheme colorScheme )
{
	if ( identifier == null )
		return null ;

	// Light images keep the bare name, for example "Pump.png", while dark ones get a suffix, for
	// example "Pump_Dark.png".
	if ( colorScheme == ColorScheme.Light )
		return identifier + ".png" ;

	string colorKey = colorScheme.IsDark() ? DarkSymbolImageKey : LightSymbolImageKey ;
	return identifier + "_" + colorKey + ".png" ;
}

/// <summary>
/// Gets the image file name for a custom image, identified by class name, symbol name and color scheme.
/// </summary>
public static string GetCustomImageName( string className, string symbolName, ColorScheme colorScheme )
{
	if ( className == null || symbolName == null )
		return null ;

	// Unlike the identifier overload, this one always appends the colour key, light included, for
	// example "Pump_Valve_Light.png".
	string colorKey = colorScheme.IsDark() ? DarkSymbolImageKey : LightSymbolImageKey ;
	return string.Format( "{0}_{1}_{2}.png", className, symbolName, colorKey ) ;
}

/// <summary>
/// Gets the absolute path of the custom images folder in the given project.
/// </summary>
public static string GetCustomImagePath( PlantProject project )
{
	if ( project == null )
		return null ;

	return Path.Combine( project.ProjectFolderPath, ProjectRelativeImagesFolder ) ;
}

/// <summary>
/// Gets the absolute path of the custom image for the given identifier and color scheme in the
/// given project.
/// </summary>
public static string GetCustomImagePath( PlantProject project, string identifier, ColorScheme colorScheme )
{
	if ( project == null || identifier == null )
		return null ;

	string folder = GetCustomImagePath( project ) ;
	string fileName = GetCustomImageName( identifier, colorScheme ) ;

	return Path.Combine( folder, fileName ) ;
}

/// <summary>
/// Gets the absolute path of the custom image for the given identifier in the given project.
/// </summary>
public static string GetCustomImagePath( PlantProject project, string identifier )
{
	if ( project == null || identifier == null )
		return null ;

	string folder = GetCustomImagePath( project ) ;
	string fileName = GetCustomImageName( identifier ) ;

	return Path.Combine( folder, fileName ) ;
}

/// <summary>
/// Gets the absolute path of the custom image for the given class name, symbol name and color scheme
/// in the given project.
/// </summary>
public static string GetCustomImagePath( PlantProject project, string className, string symbolName, ColorScheme colorScheme )
{
	if ( project == null || className == null || symbolName == null )
		return null ;

	string folder = GetCustomImagePath( project ) ;
	string fileName = GetCustomImageName( className, symbolName, colorScheme ) ;

	return Path.Combine( folder, fileName ) ;
}

/// <summary>
/// Gets all custom image absolute paths of the given project (project file archive and explicit files).
/// </summary>
public static string[] GetAllCustomImages( PlantProject project )
{
	return GetAllCustomImageFiles( project, "*.png" ) ;
}

/// <summary>
/// Gets all custom image absolute paths of the given project matching the given search pattern
/// (project file archive and explicit files).
/// </summary>
public static string[] GetAllCustomImageFiles( PlantProject project, string searchPattern = "*" )
{
	if ( project == null )
		return new string[ 0 ] ;

	string imagesFolder = Path.Combine( project.ProjectFolderPath, ProjectRelativeImagesFolder ) ;

	List<string> imageFiles = new List<string>() ;
	// Names are compared case-insensitively, matching the Windows file system, so "a.png" and
	// "A.png" count as one image.
	HashSet<string> fileNames = new HashSet<string>( StringComparer.OrdinalIgnoreCase ) ;

	// Images already stored inside PlantTools.zip.
	foreach ( string file in ConfigsBase.GetFiles( imagesFolder, searchPattern, SearchOption.TopDirectoryOnly ) )
	{
		// Archive entries are added first, so when a name exists both in the archive and as a
		// plain file, the archive path wins.
		if ( fileNames.Add( Path.GetFileName( file ) ) )
			imageFiles.Add( file ) ;
	}

	// Images saved as explicit files in the file system.
	if ( Directory.Exists( imagesFolder ) )
	{
		foreach ( string file in Directory.GetFiles( imagesFolder, searchPattern ) )
		{
			if ( fileNames.Add( Path.GetFileName( file ) ) )
				imageFiles.Add( file ) ;
		}
	}

	return imageFiles.ToArray() ;
}
}
}
