using FenroNor.PlantToolLogger;
using System.IO;
using log4net;


namespace FenroNor.PlantDataManagerCommon
{
    /// <summary>
    /// ACD performes set of operations without having to change .acx version. This should be enough for most manipulation
    /// so where this is not the case there are updaters defined that perform the operation before bootstrap.
    /// PlantData will never do critical data manipulation or at least manipulation to critical data since PlantData may 
    /// be unavailable if database data is corrupted, In that case plantData folder will get deleted-
    /// </summary>
    public static class DataManagerLocationUpdater
    {
        private static readonly string DataCacheFileNamePattern = "PDMDataCache_*.xml";


        private static ILog Log => LogHelper.Log ();


        /// <summary>
        /// Moves cache files from the project root into the cache folder without overwriting;
        /// filesMoved is true once at least one file has moved.
        /// </summary>
        public static void CheckMoveDataCacheFiles(string projectPath, out string newDataCacheFolder, out bool filesMoved) 
        {
            filesMoved = false;
            newDataCacheFolder = null;
            string oldLocation = projectPath;
            if (!Directory.Exists(oldLocation))
                return;
            
            // The output folder is set even when nothing is moved, but stays null when the project
            // folder is missing.
            newDataCacheFolder = Path.Combine( projectPath, PlantDataManagerCommon.DataCacheFolder);
            
            string[] oldDataCacheFiles =  Directory.GetFiles(oldLocation, DataCacheFileNamePattern);

            if( oldDataCacheFiles.Length == 0 ) return;

            if (!Directory.Exists(newDataCacheFolder)) 
                Directory.CreateDirectory(newDataCacheFolder);

            foreach( var oldPath in oldDataCacheFiles )
            {
                FileInfo fileInfo = new FileInfo(oldPath);
                string fileName = fileInfo.Name;

                string srcFile = Path.Combine(oldLocation, fileName);
                string dstFile = Path.Combine(newDataCacheFolder, fileName);

                if (File.Exists(dstFile))
                {
                    // Files with the same name are renamed rather than overwritten, because
                    // overwriting would lose changes.
                    dstFile = GetNewPathForDuplicates(dstFile);
                }

                File.Move(srcFile, dstFile);
                filesMoved = true;
            }
        }


        /// <summary>
        /// Moves old PIDTagFormats from project folder to /ACPlantTools 
        /// </summary>
        /// <param name="projectPath"></param>
        public static void CheckMovePIDTagFormatsFile( string projectPath)
        {
            // Failures are logged, not thrown; the move happens only if the target is absent, and
            // it also fails if the ACPlantTools folder does not exist.
            string oldLocation = Path.Combine(projectPath, "PIDTagFormats.xml");
            string newDstFile = Path.Combine( Path.Combine(projectPath, "ACPlantTools"), "PIDTagFormats.xml");

            try
            { 
            if (File.Exists(oldLocation) && !File.Exists(newDstFile))
            {
                File.Move(oldLocation, newDstFile);                
            }
            }
            catch( System.Exception ex)
            {
                Log.Error($"[CheckMovePIDTagFormatsFile]", ex );        
            }
        }


         /// <summary>
         /// During this update some files might be duplicated, especially dataCache file in HardCopy version for multiple users.
         /// To  cover this avoid overwriting duplicates (because that will result in loosing changes), add "_copy" in the end.
         /// Respectively data will be loaded in/from all results of share dataCache files found, even if not accepted in 
         /// projectPart code, results should not be bad since changes will get merged if found. THis means manual deletiong
         /// of such file should be performed afterwards. 
         /// </summary>
         /// <param name="path"></param>
         /// <returns></returns>
        private static string GetNewPathForDuplicates(string path)
        {
            string folder = Path.GetDirectoryName(path);
            string name = Path.GetFileNameWithoutExtension(path) + "_CopyFromOldLocation" + Path.GetExtension(path);
            int i = 0;
            string  newPath;

            do
            {
                if (i == 0)
                {
                    newPath = Path.Combine(folder, name);
                    i++;
                    continue;
                }
                else 
                {
                    string fileName =  Path.GetFileNameWithoutExtension(path) + "_CopyFromOldLocation(" + i.ToString() + ")" + Path.GetExtension(path);
                    newPath = Path.Combine(folder, fileName);
                    i++;
                }
            }
            while( File.Exists(newPath) );
         
            return newPath;
        }
    }
}
