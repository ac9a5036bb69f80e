using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using log4net;
using Autodesk.ProcessPower.ProjectManager;

namespace PlantCloudCLI
{
  // Downloads PlantTools files to the local project folder from cloud MISC.
  // The scope decides which MISC files are downloaded.
  // Project XML is parsed to resolve the project only (document server + project folder).
  internal sealed class DownloadAllPTFilesCommand
  {
    private static ILog Log { get { return LogHelper.Log(); } }

    private readonly CloudCliCommandFile   _file;
    private readonly string                _projectXml;
    private readonly PtDownloadScope       _scope;

    public DownloadAllPTFilesCommand(CloudCliCommandFile file, string projectXml, string scope)
    {
      _file       = file;
      _projectXml = projectXml;
      // An unknown, null or mis-cased scope string falls back to Default instead of failing.
      _scope      = Enum.TryParse<PtDownloadScope>(scope, out var parsedScope) ? parsedScope : PtDownloadScope.Default;
    }

    public void Execute(CloudUtils utils)
    {
      try {
        var project = utils.PlantProject ?? (utils.PlantProject = utils.LoadProject(_projectXml));
        if (project == null) return;

        var ds = project.DocumentService;
        // Without a document service there is nothing to download from, so the command ends
        // without error.
        if (ds == null) return;
        Log.Info($"DownloadAllPTFiles: scope={_scope}; downloading PlantTools files from MISC...");
        MigrateToZipCommand.DownloadMiscFiles(project, ds, BuildFilter(project, ds), _file.AppId, reportProgress: true);

        // Referenced files are read from config files downloaded in the first pass, so this must
        // run afterwards.
        if (_scope == PtDownloadScope.Full)
          DownloadReferencedFiles(project, ds);
      }
      catch (Exception ex) {
        Log.Error("DownloadAllPTFiles failed: " + ex.Message, ex);
        while (ex.InnerException != null) {
          ex = ex.InnerException;
          Log.Error(ex.Message, ex);
        }
      }
      finally {
        _file.EndCommand();
      }
    }

    // Builds the document-server file filter for the requested scope (null: all MISC files).
    // Full additionally looks up referenced files via a second pass (DownloadReferencedFiles).
    private Func<PnPProjectFile, bool> BuildFilter(PlantProject project, DocumentServer ds)
    {
      // Project scope downloads every MISC file, including ones deleted at head, because no filter
      // is applied.
      if (_scope == PtDownloadScope.Project)
        return null;

      string zipFileName = System.IO.Path.GetFileName(new PTZipFileManager(project.ProjectFolderPath).GetZipFilePath());
      const string dbFileName = "ACProject.db";

      // Relative paths are in the host's Windows form, so the prefix matches only files directly under
      // or below ACPlantTools.
      string acpPrefix = @"ACPlantTools\";

      return file => {
        // Files deleted at head are skipped, so they are never pulled back down.
        if (ds.IsHeadRevisionDeleted(file)) return false;
        string rel = file.RelativeFileName;
        if (string.IsNullOrEmpty(rel)) return false;

        string nameOnly = System.IO.Path.GetFileName(rel);
        // The zip is downloaded in every filtered scope. Full adds the project database and
        // PlantTools files.
        if (string.Equals(nameOnly, zipFileName, StringComparison.OrdinalIgnoreCase))
          return true;

        if (_scope == PtDownloadScope.Full) {
          if (string.Equals(nameOnly, dbFileName, StringComparison.OrdinalIgnoreCase))
            return true;
          if (rel.StartsWith(acpPrefix, StringComparison.OrdinalIgnoreCase) && PTZipFileManager.IsPTFile(rel))
            return true;
        }

        return false;
      };
    }

    // Second pass: downloads the files referenced by the project's config files that were not
    // requested yet, repeating up to three times while new references turn up.
    private void DownloadReferencedFiles(PlantProject project, DocumentServer ds)
    {
      var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

      // Each pass can download config files that reference further files. Three passes bound the
      // chain; references still new after the third are not fetched.
      for (int pass = 0; pass < 3; pass++) {
        var collected = ReferencedConfigFilesCollector.Collect(project);
        // The collector rereads the project every pass. Only references not already requested are
        // pending, so each file is requested at most once.
        var pending = new HashSet<string>(collected.Where(r => !seen.Contains(r)), StringComparer.OrdinalIgnoreCase);
        if (pending.Count == 0)
          break;
        foreach (var rel in pending)
          seen.Add(rel);

        Log.Info($"DownloadAllPTFiles: referenced-file pass {pass + 1}: looking up {pending.Count} file(s) in MISC.");

        MigrateToZipCommand.DownloadMiscFiles(project, ds,
          file => {
            if (ds.IsHeadRevisionDeleted(file)) return false;
            string rel = file.RelativeFileName;
            // Match is case-insensitive against the exact relative path; a reference spelled with
            // other separators is not found.
            return !string.IsNullOrEmpty(rel) && pending.Contains(rel);
          }, _file.AppId, reportProgress: true);
      }
    }
  }
}
