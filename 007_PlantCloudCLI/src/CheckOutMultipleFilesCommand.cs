/*
 * Checks out a list of project files, each given by path or Guid, in list order. After loading the
 * project and confirming it is a collaboration project, it resolves each entry through MiscUtils
 * and then PnIdUtils and calls utils.CheckOut. An exception on one file stops the loop and is
 * logged with its inner exceptions, and EndCommand still runs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using log4net;

namespace PlantCloudCLI;

internal sealed class CheckOutMultipleFilesCommand
{
    private readonly CloudCliCommandFile _file;
    private static ILog Log => LogHelper.Log();
    private readonly string _projectXml;
    private readonly List<string> _filePathOrGuids;

    internal CheckOutMultipleFilesCommand(CloudCliCommandFile file, string projectXml,  List<string> filePathOrGuids)
    {
        _file = file;
        _projectXml = projectXml;
        _filePathOrGuids = filePathOrGuids;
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

            // An empty list checks out nothing, and entries after a failing one are not attempted.
            foreach (var filePathOrGuid in _filePathOrGuids)
            {
                var file = MiscUtils.GetProjectFile(project, filePathOrGuid) ?? PnIdUtils.GetProjectFile(project, filePathOrGuid);

                utils.CheckOut(file, "");
            }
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
