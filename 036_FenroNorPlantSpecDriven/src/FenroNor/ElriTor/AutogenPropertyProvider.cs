/*
 * Reads and advances autogen counters held by a Plant project, both project-wide and per drawing.
 * The Get methods pass straight through to the project and log the outcome at debug level. The Set
 * methods fetch the current property array, find the first entry whose key matches, and raise its
 * LastUsed only when the new value is larger. The project-scope setter saves just that one
 * property, while the drawing-scope setter writes back the whole array for the drawing.
 */
using System.Collections.Generic;

namespace FenroNor.ElriTor
{
    public class AutogenPropertyProvider : IAutogenPropertyProvider
    {
        /// <summary>
        /// Injected project that every method delegates to; it is never replaced after
        /// construction.
        /// </summary>
        private readonly Autodesk.ProcessPower.ProjectManager.Project _project;
        private static log4net.ILog Log => FenroNor.PlantToolLogger.LogHelper.Log();
        public AutogenPropertyProvider(Autodesk.ProcessPower.ProjectManager.Project project)
        {
            _project = project;
        }

        public bool GetProjectAutogenPropertyValue(string propName, out int lastUsed, out int increment)
        {
            bool result = _project.GetProjectAutogenPropertyValue(propName, out lastUsed, out increment);
            // Only lastUsed is logged here, not increment or the success flag.
            Log.Debug($@"[GetProjectAutogenPropertyValue]: {lastUsed}");
            return result;
        }

        public bool GetProjectAutogenNextValue(string propName, out int nextValue)
        {
            bool result = _project.GetProjectAutogenNextValue(propName, out nextValue);
            Log.Debug($@"[GetProjectAutogenNextValue]: {propName} {nextValue}  {result}");
            return result;
        }
        /// <summary>
        /// Counters only move forward: with a stored LastUsed of 10, passing 7 leaves it at 10 and
        /// saves nothing, while passing 12 stores 12. If the array is null or no key matches,
        /// nothing is written.
        /// </summary>
        public void SetProjectAutogenPropertyValue(string propName, int lastUsed)
        {
            Autodesk.ProcessPower.ProjectManager.AutogenProperty[] properties = _project.GetProjectAutogenProperties();
            if(properties!=null)
            {
                foreach(var prop in properties) 
                {
                    if(prop.Key == propName)
                    {
                        if(lastUsed > prop.LastUsed) 
                        {
                            prop.LastUsed = lastUsed;
                            _project.SetProjectAutogenProperty(prop);
                        }                        
                        // Stops at the first matching key, so any later entry with the same key is
                        // left untouched.
                        break;
                    }
                }
            }
        }

        public bool GetDrawingAutogenPropertyValue(string dwgGuid, string propName, out int lastUsed, out int increment)
        {
            bool result = _project.GetDrawingAutogenPropertyValue(dwgGuid,propName,out lastUsed, out increment);
            Log.Debug($@"[GetDrawingAutogenPropertyValue]: {lastUsed}");
            return result;
        }

        public bool GetDrawingAutogenNextValue(string dwgGuid, string propName, out int nextValue)
        {
            bool result = _project.GetDrawingAutogenNextValue(dwgGuid, propName, out nextValue);
            Log.Debug($@"[GetDrawingAutogenNextValue]: {propName} {nextValue}  {result}");
            return result;
        }

        /// <summary>
        /// Same forward-only rule as the project setter, but the save happens after the loop rather
        /// than inside the match.
        /// </summary>
        public void SetDrawingAutogenPropertyValue(string dwgGuid, string propName, int lastUsed)
        {
            Autodesk.ProcessPower.ProjectManager.AutogenProperty[] properties = _project.GetDrawingAutogenProperties(dwgGuid);
            if (properties != null)
            {
                foreach (var prop in properties)
                {
                    if (prop.Key == propName)
                    {
                        if (lastUsed > prop.LastUsed)
                        {
                            prop.LastUsed = lastUsed;
                        }                            
                        break;
                    }
                }
                // Copies the array into a list and saves all drawing properties, even when no
                // value changed or the key was not found.
                List<Autodesk.ProcessPower.ProjectManager.AutogenProperty> newList = new List<Autodesk.ProcessPower.ProjectManager.AutogenProperty>(properties);
                _project.SetDrawingAutogenProperties(dwgGuid, newList);
            }
        }


    }
}
