// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Drawing;

namespace DevExpress.XtraEditors.Registrator
{
    /// <summary>A registered editor: its name, control type, repository item type, view-info type and painter.</summary>
    public class EditorClassInfo
    {
        public EditorClassInfo(string name, Type editorType, Type propertiesType, Type viewInfoType, BaseEditPainter painter, bool designTimeVisible) : this(name, editorType, propertiesType, viewInfoType, painter, designTimeVisible, null) { }
        public EditorClassInfo(string name, Type editorType, Type propertiesType, Type viewInfoType, BaseEditPainter painter, bool designTimeVisible, Image image)
        { Name = name; EditorType = editorType; PropertiesType = propertiesType; ViewInfoType = viewInfoType; Painter = painter; DesignTimeVisible = designTimeVisible; Image = image; }
        public string Name { get; }
        public Type EditorType { get; }
        public Type PropertiesType { get; }
        public Type ViewInfoType { get; }
        public BaseEditPainter Painter { get; }
        public bool DesignTimeVisible { get; }
        public Image Image { get; }
        public DevExpress.XtraEditors.Repository.RepositoryItem CreateRepositoryItem() => PropertiesType == null ? null : (DevExpress.XtraEditors.Repository.RepositoryItem)Activator.CreateInstance(PropertiesType);
    }
}
