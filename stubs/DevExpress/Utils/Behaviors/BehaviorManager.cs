// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Utils.Behaviors
{
    /// <summary>Attaches behaviours (open file / folder dialogs …) to editors.</summary>
    public class BehaviorManager : Component, ISupportInitialize
    {
        private readonly Dictionary<Control, Behavior[]> _behaviors = new Dictionary<Control, Behavior[]>();
        public BehaviorManager() { }
        public BehaviorManager(IContainer container) { container?.Add(this); }
        public void SetBehaviors(Control control, Behavior[] behaviors)
        {
            if (control == null) return;
            if (_behaviors.TryGetValue(control, out var old)) foreach (var b in old) b.Detach(control);
            _behaviors[control] = behaviors ?? new Behavior[0];
            foreach (var b in _behaviors[control]) b?.Attach(control);
        }
        public Behavior[] GetBehaviors(Control control) => control != null && _behaviors.TryGetValue(control, out var b) ? b : new Behavior[0];
        public void BeginInit() { }
        public void EndInit() { }
    }
}
