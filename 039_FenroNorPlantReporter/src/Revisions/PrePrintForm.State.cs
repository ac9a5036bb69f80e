/*
 * Keeps part of PrePrintForm's dialog state in static fields. Because the fields are static, the
 * chosen option and the two selected revisions are shared by every instance and outlive any one
 * form for the life of the process. It also declares two private row types for the form's
 * selection and compare lists.
 */
using FenroNor.ElriTor;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantReporterCommon;
using FenroNor.PlantReporterCommon.Revisions;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Extensions;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Nodes;
using log4net;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Revision = FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Revisions.Revision;

namespace FenroNor.PlantReporter.Revisions
{
    public partial class PrePrintForm  : XtraFormWithHelpButton
    {
        /// <summary>
        /// At start the no-version option is checked and the other three options are unchecked.
        /// </summary>
        private static bool _createNoVersionRadioButtonChecked = true;
        private static bool _createNewVersionRadioButtonChecked = false;
        private static bool _createNewRevisionRadioButtonChecked = false;
        private static bool _compareVersionsRevisionsRadioButtonChecked = false;
        private static Revision _previousVersionRevision = null;
        private static Revision _newerVersionRevision = null;
        /// <summary>
        /// Ties a tree node to its Guid, its name and whether it is a folder.
        /// </summary>
        private class SelectionUnit
        {
            public bool IsFolder;
            public string Guid;
            public string Name;
            public TreeListNode Node;
        }
        /// <summary>
        /// One compare row: its Guid, name and active flag, its candidate revisions, a string-keyed
        /// lookup of those revisions and its own combo box editor.
        /// </summary>
        private class CompareRowInfo
        {
            public string Guid;          
            public string Name;          
            public bool Active;    
            public List<Revision> Revisions;
            public Dictionary<string, Revision> ByDisplay;   
            public RepositoryItemComboBox Editor;           
        }
    }
}
