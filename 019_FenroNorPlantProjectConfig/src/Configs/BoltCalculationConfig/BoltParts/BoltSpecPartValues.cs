/*
 * Copies a SpecPart's property values and its principal port's property values into two
 * dictionaries, keyed by property name, when the object is constructed. The lookup methods read
 * only these copies. A null part leaves both empty.
 */
using Autodesk.ProcessPower.PnP3dObjects;
using System;
using System.Collections.Generic;

namespace FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltParts
{
    public class BoltSpecPartValues
    {
        private static log4net.ILog Log
        {
            get { return PlantToolLogger.LogHelper.Log(); }
        }

        private readonly Dictionary<string, object> _propValues = new Dictionary<string, object>();
        private readonly Dictionary<string, object> _portPropValues = new Dictionary<string, object>();

        public BoltSpecPartValues(SpecPart specPart)
        {
            if (specPart == null)
            {
                return;
            }

            foreach (var prop in specPart.PropNames)
            {
                string name = prop as string;
                // Empty names and repeated names are skipped, so the first value read for a name
                // is kept.
                if (string.IsNullOrEmpty(name) || _propValues.ContainsKey(name))
                {
                    continue;
                }

                try
                {
                    _propValues[name] = specPart.PropValue(name);
                }
                catch (Exception)
                {
                    // A property that cannot be read is still recorded with a null value, so
                    // ContainsProperty returns true for it.
                    _propValues[name] = null;
                }
            }

            // One try covers the whole port loop: the first failure stops reading, keeps the
            // values read so far and logs a warning.
            try
            {
                foreach (var prop in specPart.PrincipalPort.PropNames)
                {
                    string name = prop as string;
                    if (string.IsNullOrEmpty(name) || _portPropValues.ContainsKey(name))
                    {
                        continue;
                    }

                    _portPropValues[name] = specPart.PrincipalPort.PropValue(name);
                }
            }
            catch (Exception ex)
            {
                Log.Warn("BoltSpecPartValues: principal port properties could not be read", ex);
            }
        }

        public bool ContainsProperty(string propertyName)
        {
            return propertyName != null && _propValues.ContainsKey(propertyName);
        }

        public object PropValue(string propertyName)
        {
            // A null name is looked up as an empty string, which the constructor never stores, so
            // it yields null; use ContainsProperty to tell a missing property from a stored null.
            return _propValues.TryGetValue(propertyName ?? string.Empty, out object value) ? value : null;
        }

        public bool ContainsPortProperty(string propertyName)
        {
            return propertyName != null && _portPropValues.ContainsKey(propertyName);
        }

        public object PortPropValue(string propertyName)
        {
            return _portPropValues.TryGetValue(propertyName ?? string.Empty, out object value) ? value : null;
        }
    }
}
