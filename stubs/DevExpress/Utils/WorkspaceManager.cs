// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Utils.Serializing;

namespace DevExpress.Utils
{
    /// <summary>
    /// Keeps named layouts of a target control: captures its [XtraSerializableProperty] properties
    /// (and its location and size when SaveTargetControlSettings is set), writes them to an XML file,
    /// reads them back and applies them. Layouts switch without animation.
    /// </summary>
    public class WorkspaceManager : Component
    {
        private readonly Dictionary<string, Dictionary<string, string>> _workspaces = new Dictionary<string, Dictionary<string, string>>();

        public WorkspaceManager() { }
        public WorkspaceManager(IContainer container) { container?.Add(this); }

        public Control TargetControl { get; set; }
        public bool SaveTargetControlSettings { get; set; }
        public DefaultBoolean AllowTransitionAnimation { get; set; }
        public Animation.PushTransition TransitionType { get; set; }

        /// <summary>Records the target's current values under the name, replacing what it held; the flag some callers pass changes nothing here.</summary>
        public void CaptureWorkspace(string name, bool flag = false)
        {
            if (TargetControl == null) return;
            var serializable = TargetControl as IXtraSerializable;
            serializable?.OnStartSerializing();
            _workspaces[name] = LayoutProperties().Where(p => !SerializingCancelled(p.Name)).ToDictionary(p => p.Name, p => TypeDescriptor.GetConverter(p.PropertyType).ConvertToInvariantString(p.GetValue(TargetControl)));
            serializable?.OnEndSerializing();
        }

        /// <summary>Writes the named layout to an XML file; nothing is written for a name never captured.</summary>
        public void SaveWorkspace(string name, string path, bool flag = false)
        {
            if (!_workspaces.TryGetValue(name, out var values)) return;
            new XElement("Workspace", new XAttribute("Name", name),
                values.Select(v => new XElement("Property", new XAttribute("Name", v.Key), v.Value))).Save(path);
        }

        /// <summary>Reads a layout file under the name; false when the file is missing or unreadable.</summary>
        public bool LoadWorkspace(string name, string path, bool flag = false)
        {
            try
            {
                if (!File.Exists(path)) return false;
                _workspaces[name] = XElement.Load(path).Elements("Property").ToDictionary(e => (string)e.Attribute("Name"), e => e.Value);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Sets the target's properties to the values held under the name.</summary>
        public void ApplyWorkspace(string name)
        {
            if (TargetControl == null || !_workspaces.TryGetValue(name, out var values)) return;
            var serializable = TargetControl as IXtraSerializable;
            serializable?.OnStartDeserializing(new LayoutAllowEventArgs());
            foreach (PropertyInfo property in LayoutProperties())
            {
                if (property.CanWrite && values.TryGetValue(property.Name, out string text))
                    property.SetValue(TargetControl, TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(text));
            }
            serializable?.OnEndDeserializing(null);
        }

        /// <summary>The most derived declaration of each layout property, so a property the target redeclares is used in its place.</summary>
        private IEnumerable<PropertyInfo> LayoutProperties()
        {
            var found = new Dictionary<string, PropertyInfo>();
            for (Type type = TargetControl.GetType(); type != null; type = type.BaseType)
            {
                foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    if (found.ContainsKey(property.Name) || property.GetIndexParameters().Length > 0) continue;
                    bool marked = property.IsDefined(typeof(XtraSerializablePropertyAttribute), true);
                    bool bounds = SaveTargetControlSettings && (property.Name == nameof(Control.Location) || property.Name == nameof(Control.Size));
                    if (marked || bounds) found[property.Name] = property;
                }
            }
            return found.Values;
        }

        /// <summary>Raised for each property a workspace is about to save; Cancel leaves it out.</summary>
        public event PropertyCancelEventHandler PropertySerializing;

        private bool SerializingCancelled(string propertyName)
        {
            var args = new PropertyCancelEventArgs(TargetControl, propertyName);
            PropertySerializing?.Invoke(this, args);
            return args.Cancel;
        }
}
}
