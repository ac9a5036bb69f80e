/*
 * Represents the change log setup node through local flags only. Change state and error state are
 * set from outside through SetIsChanged and SetHasError, and ContainsErrors also checks the child
 * nodes. Applying changes writes nothing here: it clears the change flag and raises Saved, leaving
 * any follow-up work to the event's subscribers.
 */
using System;
using FenroNor.AcPlant.Project;
using Autodesk.ProcessPower.ProjectManager;
using System.Collections.Generic;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    /// <inheritdoc />
    /// <summary>
    /// Helper class for changelog setup configuration node handling
    /// </summary>
    public class DataNodeChangeLogSetup : DataNodeTree
    {
        /// <summary>
        /// Inform its changes to any subscriber.
        /// </summary>
        public event EventHandler Saved;

        /// <inheritdoc />
        public override bool IsChanged()
        {
            return _isChanged;
        }

        public void SetIsChanged(bool isChanged)
        {
            _isChanged = isChanged;
        }

        public bool GetIsChanged()
        {
            return _isChanged;
        }

        /// <inheritdoc />
        public override bool ContainsErrors()
        {
            // The node's own error flag wins. Only when it is false are the direct children
            // checked, and the first child with HasErrors makes the result true.
            if (!_hasError)
            {
                if (HasChildren)
                {
                    foreach (DataNodeTree child in Children)
                    {
                        if (child.HasErrors)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }

            return _hasError;
        }

        public void SetHasError(bool hasError)
        {
            _hasError = hasError;
        }

        public bool GetHasError()
        {
            return _hasError;
        }

        /// <inheritdoc />
        public override bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            // hasChanges and dbChanges never become true. As a result the change flag is always
            // cleared, prjDbChanges keeps its incoming value, and the method returns false.
            bool hasChanges = false;
            bool dbChanges = false;
            _isChanged = hasChanges;
            prjDbChanges |= dbChanges;
            // Saved is raised on every call, whether or not the node had been marked as changed.
            OnSaved();

            return hasChanges;
        }

        /// <inheritdoc />
        public override void ResetChanges()
        {
        }
        
        /// <summary>
        /// Determines if node is enabled
        /// </summary>
        /// <returns></returns>
        public override bool GetIsEnabled()
        {
            return _isEnabled;
        }

        /// <summary>
        /// Set if node is enabled
        /// </summary>
        /// <param name="value"></param>
        public override void SetIsEnabled(bool value)
        {
            _isEnabled = value;
        }
        
        protected virtual void OnSaved()
        {
            // The null-conditional call skips raising the event when nobody has subscribed.
            Saved?.Invoke(this, EventArgs.Empty);
        }

        private bool _isEnabled = true;
        private bool _isChanged = false;
        private bool _hasError = false;
    }
}
