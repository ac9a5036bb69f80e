/*
 * Stands in for IProjectPartChangesManager with two dictionaries keyed by row id and property
 * name. The Moq setups route reads to those dictionaries and both SetNewData overloads into Set,
 * which records the source, skips unchanged values, stores new ones and raises DataChangesEvent.
 * Store and SetMode seed state without recording a source or raising anything. Because keys use
 * RowId alone, two ids with the same row id share entries.
 */
using System;
using System.Collections.Generic;
using FenroNor.DataCacheLibrary;
using FenroNor.ElriTor;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantToolsCommon;
using Moq;

namespace FenroNor.Tests.Part051
{
    /// <summary>
    /// The data manager's changes manager as the managers of 051 see it: pending values per object
    /// and property, and an edit proposal raised for each value that changes (the program's own
    /// manager lives in the data manager, 025).
    /// </summary>
    internal sealed class ChangesManagerDouble
    {
        /// <summary>
        /// Pending values keyed by (RowId, property name). An absent key reads as null.
        /// </summary>
        private readonly Dictionary<(long, string), object> _values = new Dictionary<(long, string), object>();
        private readonly Dictionary<(long, string), AcquisitionMode> _modes = new Dictionary<(long, string), AcquisitionMode>();

        public ChangesManagerDouble()
        {
            Mock.Setup(m => m.GetObjectProperty(It.IsAny<PlantObjectId>(), It.IsAny<string>()))
                .Returns((PlantObjectId id, string prop) => Get(id, prop));
            Mock.Setup(m => m.SetNewData(It.IsAny<PlantObjectId>(), It.IsAny<string>(), It.IsAny<object>(),
                    It.IsAny<ChangeSource>(), It.IsAny<List<ObjectPropertyPair>>()))
                .Callback((PlantObjectId id, string prop, object value, ChangeSource source, List<ObjectPropertyPair> from) =>
                    Set(id, prop, value, source, from));
            // This overload also receives an edited object id, but Set ignores it, so both
            // overloads behave alike.
            Mock.Setup(m => m.SetNewData(It.IsAny<PlantObjectId>(), It.IsAny<string>(), It.IsAny<object>(),
                    It.IsAny<PlantObjectId>(), It.IsAny<ChangeSource>(), It.IsAny<List<ObjectPropertyPair>>()))
                .Callback((PlantObjectId id, string prop, object value, PlantObjectId edited, ChangeSource source, List<ObjectPropertyPair> from) =>
                    Set(id, prop, value, source, from));
            // A property with no mode set reads as Acquire, which is the state acquisition tests
            // start in.
            Mock.Setup(m => m.GetAcquisitionMode(It.IsAny<PlantObjectId>(), It.IsAny<string>()))
                .Returns((PlantObjectId id, string prop) => _modes.TryGetValue((id.RowId, prop), out var mode) ? mode : AcquisitionMode.Acquire);
            Mock.Setup(m => m.SetAcquisitionMode(It.IsAny<PlantObjectId>(), It.IsAny<string>(), It.IsAny<AcquisitionMode>()))
                .Callback((PlantObjectId id, string prop, AcquisitionMode mode) => _modes[(id.RowId, prop)] = mode);
            Mock.Setup(m => m.GetPOTagDataCacheChanges()).Returns(new Dictionary<PlantObjectId, string>());
            Mock.Setup(m => m.GetNPOTagDataCacheChanges()).Returns(new Dictionary<PlantObjectId, string>());
        }

        /// <summary>
        /// The auto-property initializer runs before the constructor body, so the setups above
        /// configure an existing mock.
        /// </summary>
        public Mock<IProjectPartChangesManager> Mock { get; } = new Mock<IProjectPartChangesManager>();

        public IProjectPartChangesManager Object => Mock.Object;

        /// <summary>Source and source objects of the last write of each object property.</summary>
        public Dictionary<(long, string), (ChangeSource, List<ObjectPropertyPair>)> Sources { get; } =
            new Dictionary<(long, string), (ChangeSource, List<ObjectPropertyPair>)>();

        public object Get(PlantObjectId id, string prop) => _values.TryGetValue((id.RowId, prop), out var v) ? v : null;

        /// <summary>A value the object holds already (the project database's value).</summary>
        public void Store(PlantObjectId id, string prop, object value) => _values[(id.RowId, prop)] = value;

        public void SetMode(PlantObjectId id, string prop, AcquisitionMode mode) => _modes[(id.RowId, prop)] = mode;

        private void Set(PlantObjectId id, string prop, object value, ChangeSource source, List<ObjectPropertyPair> from)
        {
            // The source is recorded before the equality check, so it is kept even when the value
            // does not change.
            Sources[(id.RowId, prop)] = (source, from);
            // An equal value is neither stored nor announced, which ends chains of handlers
            // writing back the same value.
            if (ValueComparer.AreValuesEqual(Get(id, prop), value))
                return;
            // The value is stored before raising, so handlers reading the property during the
            // event already see the new value.
            _values[(id.RowId, prop)] = value;
            // Mock.Raise invokes subscribers synchronously, and a handler that calls SetNewData
            // re-enters Set before this call returns.
            Mock.Raise(m => m.DataChangesEvent += null,
                new PlantObjectChangesEventArgs(new PlantObjectEditProposalInfo(id, null, prop, value)));
        }
    }
}
