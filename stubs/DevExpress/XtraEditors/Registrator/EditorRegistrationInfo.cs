// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Registrator
{
    /// <summary>The registry of editors by name; an editor creates its Properties from the entry of its EditorTypeName.</summary>
    public class EditorRegistrationInfo
    {
        public static EditorRegistrationInfo Default { get; } = new EditorRegistrationInfo();
        public EditorClassInfoCollection Editors { get; } = new EditorClassInfoCollection();
        public DevExpress.XtraEditors.Repository.RepositoryItem CreateRepositoryItem(string editorName) => Editors[editorName]?.CreateRepositoryItem();
    }
}
