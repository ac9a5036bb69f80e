/*
 * Checks out one project file, named by path or Guid, after loading the project and confirming it
 * is a collaboration project. The file is looked up through MiscUtils first and PnIdUtils second,
 * then passed to utils.CheckOut with an empty comment. Exceptions are logged along with their
 * inner exceptions, and EndCommand runs in finally.
 */
using System;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon.Cloud;
using log4net;

namespace PlantCloudCLI;

internal sealed class CheckOutFileCommand
{
    private readonly CloudCliCommandFile _file;
    private static ILog Log => LogHelper.Log();
    private readonly string _projectXml;
    private readonly string _filePathOrGuid;

    internal CheckOutFileCommand(CloudCliCommandFile file, string projectXml, string filePathOrGuid)
    {
        _file = file;
        _projectXml = projectXml;
        _filePathOrGuid = filePathOrGuid;
    }

    public void Execute(CloudUtils? utils)
    {
        try
        {
            //Load project outside of DispatcherContext is OK
            var project = utils?.PlantProject ?? (utils!.PlantProject = utils.LoadProject(_projectXml));
            if (project == null)
                return;

            if (!utils.IsCollaborationProject(project.ProjectFolderPath))
                return;

            // Unlike in CheckInFileCommand, the PnIdUtils fallback does not update the timestamp
            // Guid.
            var file = MiscUtils.GetProjectFile(project, _filePathOrGuid) ?? PnIdUtils.GetProjectFile(project, _filePathOrGuid);

            utils.CheckOut(file, "");
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message, ex);
            while (ex.InnerException != null)
            {
                ex = ex.InnerException;
                Log.Error(ex.Message, ex);
            }
        }
        finally
        {
            _file.EndCommand();
        }
    }
}
