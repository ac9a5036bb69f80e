/*
 * Holds six independent overwrite flags for ortho drawing settings, all false on a new instance.
 * Unlike the other settings types here, it has no add or remove flags. Each setter stores a new
 * value and raises Changed only on a real change, while SynchronizeAll sets all six flags with a
 * single event. Synchronize is the OR of the six flags, and Equals matches instances whose six
 * flags all agree.
 */
using System;

namespace FenroNor.PlantSyncCommon
{
    public sealed class OrthoDWGSyncInfo : ISyncInfo
    {
        /// <summary>
        /// These six fields are the whole state; the event handlers are not part of equality or of
        /// Synchronize.
        /// </summary>
        bool _overwriteHiddenLines = false;
        bool _overwriteElbowCenterline = false;
        bool _overwriteOffsetLocation = false;
        bool _overwriteOrthoGeneration = false;
        bool _overwriteOrthoBOMConfig = false;
        bool _overwriteOrthoDrawingTemplate = false;

        #region ISyncInfo Members

        /// <summary>
        /// Raised after the field is updated, with this instance as sender, so handlers can read
        /// the new values at once.
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        /// Short-circuit OR over the six fields. With only _overwriteOrthoDrawingTemplate true,
        /// five false checks run before it returns true; with none set, it returns false.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool Synchronize 
        {
            get 
            {
                return _overwriteHiddenLines ||
                    _overwriteElbowCenterline ||
                    _overwriteOffsetLocation ||
                    _overwriteOrthoGeneration ||
                    _overwriteOrthoBOMConfig ||
                    _overwriteOrthoDrawingTemplate;
            } 
        }

        #endregion

        public bool OverwriteHiddenLines
        {
            get { return _overwriteHiddenLines; }
            set
            {
                // Assigning the current value is a no-op: nothing is stored and no event is
                // raised.
                if (_overwriteHiddenLines != value)
                {
                    _overwriteHiddenLines = value;
                    RaiseChangedEvent();
                }
            }
        }
        public bool OverwriteElbowCenterline
        {
            get { return _overwriteElbowCenterline; }
            set
            {
                if (_overwriteElbowCenterline != value)
                {
                    _overwriteElbowCenterline = value;
                    RaiseChangedEvent();
                }
            }
        }
        public bool OverwriteOffsetLocation
        {
            get { return _overwriteOffsetLocation; }
            set
            {
                if (_overwriteOffsetLocation != value)
                {
                    _overwriteOffsetLocation = value;
                    RaiseChangedEvent();
                }
            }
        }
        /// <summary>
        /// Like every flag here, it changes on its own; setting it leaves the other five untouched.
        /// </summary>
        public bool OverwriteOrthoGeneration
        {
            get { return _overwriteOrthoGeneration; }
            set
            {
                if (_overwriteOrthoGeneration != value)
                {
                    _overwriteOrthoGeneration = value;
                    RaiseChangedEvent();
                }
            }
        }
        public bool OverwriteOrthoBOMConfig
        {
            get { return _overwriteOrthoBOMConfig; }
            set
            {
                if (_overwriteOrthoBOMConfig != value)
                {
                    _overwriteOrthoBOMConfig = value;
                    RaiseChangedEvent();
                }
            }
        }
        public bool OverwriteOrthoDrawingTemplate
        {
            get { return _overwriteOrthoDrawingTemplate; }
            set
            {
                if (_overwriteOrthoDrawingTemplate != value)
                {
                    _overwriteOrthoDrawingTemplate = value;
                    RaiseChangedEvent();
                }
            }
        }

        /// <summary>
        /// A null or foreign-typed argument fails the as cast and yields false. Because the class
        /// is sealed, only another OrthoDWGSyncInfo can pass, and all six flags must match.
        /// </summary>
        public override bool Equals(object obj)
        {
            var o = obj as OrthoDWGSyncInfo;
            return o != null && (o.OverwriteHiddenLines == OverwriteHiddenLines &&
            o.OverwriteElbowCenterline == OverwriteElbowCenterline &&
            o.OverwriteOffsetLocation == OverwriteOffsetLocation &&
            o.OverwriteOrthoGeneration == OverwriteOrthoGeneration &&
            o.OverwriteOrthoBOMConfig == OverwriteOrthoBOMConfig &&
            o.OverwriteOrthoDrawingTemplate == OverwriteOrthoDrawingTemplate);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Writes the fields directly so the six setters do not each raise Changed; the local
        /// raiseChangedEvent records whether at least one flag was false. Example: if two flags
        /// were already true, four change and exactly one event fires.
        /// </summary>
        public void SynchronizeAll()
        {
            bool raiseChangedEvent = false;
            if (_overwriteHiddenLines == false)
            {
                _overwriteHiddenLines = true;
                raiseChangedEvent = true;
            }
            if (_overwriteElbowCenterline == false)
            {
                _overwriteElbowCenterline = true;
                raiseChangedEvent = true;
            }
            if (_overwriteOffsetLocation == false)
            {
                _overwriteOffsetLocation = true;
                raiseChangedEvent = true;
            }
            if (_overwriteOrthoGeneration == false)
            {
                _overwriteOrthoGeneration = true;
                raiseChangedEvent = true;
            }
            if (_overwriteOrthoBOMConfig == false)
            {
                _overwriteOrthoBOMConfig = true;
                raiseChangedEvent = true;
            }
            if (_overwriteOrthoDrawingTemplate == false)
            {
                _overwriteOrthoDrawingTemplate = true;
                raiseChangedEvent = true;
            }

            // The event is raised once, after all six checks, so a handler sees every flag already
            // true.
            if (raiseChangedEvent)
                Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Used by all six setters; it does nothing when Changed has no handlers.
        /// </summary>
        void RaiseChangedEvent()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
