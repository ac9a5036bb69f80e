using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.ProcessPower.P3dConnectionManager;
using Autodesk.ProcessPower.P3dProjectParts;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.ProjectManager;
using log4net;
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using static FenroNor.PlantProjectConfig.Utilities.PlantJointConfigurations;

namespace FenroNor.PlantProjectConfig.Utilities
{
    public static class PlantJointConfigurations
    {
        static readonly string _plantSupportPath;

        /// <summary>
        /// Runs once per process, so the support path follows the AutoCAD version and the 3D steel
        /// toolset that were loaded at startup.
        /// </summary>
        static PlantJointConfigurations()
        {
            _plantSupportPath = PlantToolsCommon.AutoCADRegistryUtil.GetPlantSupportPath(
                PlantToolsCommon.AutoCADVersionHelper.GetVersionFromMajor(Application.Version), PlantToolsCommon.PlantType.PlantToolset_3dsteel);
        }

        /// <summary>
        /// The logger is looked up on every access and is not held in a field.
        /// </summary>
        static ILog Log { get { return FenroNor.PlantToolLogger.LogHelper.Log(); } }

        /// <summary>
        /// Both project references are filled by JointsConfigFilePath, and every member that reads
        /// _pipingProject relies on that getter having run first.
        /// </summary>
        static PlantProject _plantProject;
        static PipingProject _pipingProject;

        /// <summary>
        /// Full path name to the Joints configuration file.
        /// </summary>
        public static string JointsConfigFilePath
        {
            get
            {
                // The project, the piping part and the file name are resolved again whenever the
                // cached name or either project reference is null. CleanJointsCache nulls the name
                // and _plantProject, so the next read after a cache clear goes through this block
                // again.
                if (string.IsNullOrEmpty(_jointsConfigFileName) || _plantProject == null || _pipingProject == null)
                {
                    _plantProject = PlantApplication.CurrentProject;
                    // The project part is looked up by the key "Piping", and the result is null
                    // when that part is not a PipingProject.
                    _pipingProject = _plantProject.ProjectParts["Piping"] as PipingProject;

                    string projectDirectory = Path.GetDirectoryName(_plantProject.FileName);

                    // A project file with no directory part leaves _jointsConfigFileName null.
                    // Every list getter then returns null, because each one checks this path
                    // first.
                    if (!string.IsNullOrEmpty(projectDirectory))
                    {
                        const string jointsConfigFileNAme = "DefaultConnectorsConfig.xml";
                        _jointsConfigFileName = Path.Combine(projectDirectory, jointsConfigFileNAme);

                        // The filter is the bare file name, so only this one file in the project
                        // directory raises events. Changes to other files there are ignored.
                        FileSystemWatcher watcher = new FileSystemWatcher()
                        {
                            Path = projectDirectory,
                            NotifyFilter = NotifyFilters.LastAccess | NotifyFilters.LastWrite
                            | NotifyFilters.FileName | NotifyFilters.DirectoryName,
                            Filter = jointsConfigFileNAme
                        };

                        // Add event handlers.
                        watcher.Changed += new FileSystemEventHandler(OnJointsConfigXmlChanged);
                        // A create, delete or rename of the file clears the cache in the same way
                        // as an edit does. The next read then rebuilds every list from the
                        // connection manager.
                        watcher.Created += new FileSystemEventHandler(OnJointsConfigXmlChanged);
                        watcher.Deleted += new FileSystemEventHandler(OnJointsConfigXmlChanged);
                        watcher.Renamed += new RenamedEventHandler(OnJointsConfigXmlChanged);
                        // Begin watching.
                        watcher.EnableRaisingEvents = true;

                        // A new watcher and a new project-opened handler are added each time this
                        // block runs. Opening another project also clears every cached list.
                        PlantApplication.CurrentProjectOpenedEvent += new PlantApplication.CurrentProjectOpenedEventHandler(CleanJointsCache);
                    }
                }

                return _jointsConfigFileName;
            }
        }
        static string _jointsConfigFileName = null;

        /// <summary>
        /// FileSystemWatcher raises this on a thread-pool thread, so the cache can be cleared while
        /// another thread is reading it.
        /// </summary>
        static void OnJointsConfigXmlChanged(object source, FileSystemEventArgs e)
        {
            CleanJointsCache();
        }

        /// <summary>
        /// Saves the Xml configuration document, keeping a backup of the previous file.
        /// </summary>
        public static void SaveJointsConfigDefinitions()
        {
            // An empty path means no project directory was found. In that case nothing is backed
            // up or written.
            if (!string.IsNullOrEmpty(JointsConfigFilePath))
            {
                // The old file is copied before the StreamWriter below opens and truncates it.
                // Overwrite is set to true, so only the most recent previous version is kept in
                // the ".bak" file.
                if (File.Exists(JointsConfigFilePath))
                {
                    File.Copy(JointsConfigFilePath, JointsConfigFilePath + ".bak", true);
                }

                PlantConnectorsConfiguration configurations = new PlantConnectorsConfiguration();

                XmlSerializer xmlSerializer = new XmlSerializer(typeof(PlantConnectorsConfiguration));
                // The StreamWriter replaces the whole file and does not append to it.
                using (StreamWriter streamWriter = new StreamWriter(JointsConfigFilePath))
                {
                    System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
                    settings.Indent = true;
                    // The output is indented four spaces per level, so the saved XML stays
                    // readable and easy to compare by hand.
                    settings.IndentChars = "    ";
                    using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(streamWriter, settings))
                    {
                        xmlSerializer.Serialize(writer, configurations);
                    }
                }

                // The write also raises the watcher, which clears the cache a second time.
                // Clearing it here makes sure the lists are rebuilt even if that event arrives
                // late.
                CleanJointsCache();
            }
        }

        /// <summary>
        /// Nulls every cached list along with the file name and the project. Each lazy getter then
        /// rebuilds its list from the current configuration on its next read. A new cached list
        /// must be nulled here too, or it will keep showing the old configuration.
        /// </summary>
        static void CleanJointsCache()
        {
            _plantProject = null;
            _joints = null;
            _jointNames = null;

            _compoundJoints = null;
            _compoundJointNames = null;

            _flangedJoints = null;
            _flangedJointNames = null;
            _waferWaferJoints = null;
            _waferWaferJointNames = null;
            _flangedFlangedJoints = null;
            _flangedFlangedJointNames = null;
            _flangedWaferJoints = null;
            _flangedWaferJointNames = null;
            _lugJoints = null;
            _lugJointNames = null;
            _flangedAndWaferJoints = null;
            _flangedAndWaferJointNames = null;
            _lappedJoints = null;
            __lappedJoints = null;
            _flangedWaferOrLappedJoints = null;
            __flangedWaferOrLappedJoints = null;
            _lugAndWaferJoints = null;
            _lugAndWaferJointNames = null;

            // Nulling the name makes the next JointsConfigFilePath read resolve the project again
            // and set _pipingProject again.
            _jointsConfigFileName = null;
        }

        /// <summary>
        /// _joints holds only joints with no fitting elements, and _compoundJoints holds only
        /// joints that have fittings. One pass over the configuration fills both lists.
        /// </summary>
        static List<P3dJoint> _joints = null;
        static List<string> _jointNames = null;
        static List<P3dJoint> _compoundJoints = null;
        static List<string> _compoundJointNames = null;

        /// <summary>
        /// Creates a list of config Joints from the config file
        /// </summary>
        public static List<P3dJoint> Joints
        {
            get
            {
                // The loop fills both lists at once. Both lists are created before the loop, so a
                // kind with no joints gives an empty list.
                if (_joints == null || _compoundJoints == null)
                {
                    // This read of the path also sets _pipingProject, which is used on the next
                    // line.
                    if (!string.IsNullOrEmpty(JointsConfigFilePath))
                    {
                        ConnectionManager connectionManager = _pipingProject.ConnectionManager as ConnectionManager;
                        if (connectionManager != null)
                        {
                            _joints = new List<P3dJoint>();
                            _compoundJoints = new List<P3dJoint>();
                            foreach (P3dJoint item in connectionManager.Config.Joints)
                            {
                                string description = item.Description;
                                // A joint with zero fitting elements goes to the plain list. Any
                                // other joint counts as compound.
                                if (item.FittingElements.Count == 0)
                                {
                                    if (_joints == null)
                                    {
                                        _joints = new List<P3dJoint>();
                                    }
                                    _joints.Add(item);
                                }
                                else /* has fittings*/
                                {
                                    if (_compoundJoints == null)
                                    {
                                        _compoundJoints = new List<P3dJoint>();
                                    }
                                    _compoundJoints.Add(item);
                                }
                            }
                        }
                    }
                }
                return _joints;
            }
        }

        /// <summary>
        /// Add a new (non compound) joint to the list of joints
        /// </summary>
        /// <param name="newJoint"> the new joint to add</param>
        /// <returns> false if it already exists</returns>
        public static bool Add(P3dJoint newJoint)
        {
            ConnectionManager connectionManager = _pipingProject.ConnectionManager as ConnectionManager;
            // The duplicate check looks up the name in the live configuration and not in the
            // cached lists. A joint whose name already exists is not added, and the method returns
            // false.
            if (connectionManager != null && !connectionManager.Config.Joints.Contains(newJoint.Name))
            {
                // The cached Joints and JointNames lists are updated together so they stay
                // index-matched, and then the configuration gets the joint. Nothing is saved to
                // disk until SaveJointsConfigDefinitions is called.
                Joints.Add(newJoint);
                JointNames.Add(newJoint.Name);
                connectionManager.Config.Joints.Add(newJoint);

                return true;
            }
            return false;
        }
        /// <summary>
        /// Creates a list of config Joint names from the config file - matches Joints list
        /// </summary>
        public static List<string> JointNames
        {
            get
            {
                if (_jointNames == null)
                {
                    // The names are built once from Joints and then stay in the same order as
                    // Joints until the cache is cleared or Add extends both lists.
                    _jointNames = Joints.Select(item => item.Name).ToList();
                }
                return _jointNames;
            }
        }

        /// <summary>
        /// Creates a list of config Compound Joints from the config file
        /// </summary>
        public static List<P3dJoint> CompoundJoints
        {
            get
            {
                if (_compoundJoints == null)
                {
                    // Reading Joints is done only for its side effect: it fills _compoundJoints in
                    // the same pass.
                    List<P3dJoint> joints = Joints;
                }
                return _compoundJoints;
            }
        }
        /// <summary>
        /// Creates a list of config Compound Joint names from the config file - matches CompoundJoints list
        /// </summary>
        public static List<string> CompoundJointNames
        {
            get
            {
                if (_compoundJointNames == null)
                {
                    // The names match the order of CompoundJoints. They are built once per cache
                    // lifetime.
                    _compoundJointNames = CompoundJoints.Select(item => item.Name).ToList();
                }
                return _compoundJointNames;
            }
        }

        static List<P3dJoint> _flangedJoints = null;
        static List<P3dJoint> _waferWaferJoints = null;
        static List<P3dJoint> _flangedFlangedJoints = null;
        static List<P3dJoint> _flangedWaferJoints = null;

        static List<P3dJoint> _lugJoints = null;
        static List<P3dJoint> _flangedAndWaferJoints = null;
        static List<P3dJoint> _lappedJoints = null;
        static List<P3dJoint> _flangedWaferOrLappedJoints = null;
        static List<P3dJoint> _lugAndWaferJoints = null;

        static List<string> _flangedJointNames = null;
        static List<string> _waferWaferJointNames = null;
        static List<string> _flangedFlangedJointNames = null;

        static List<string> _flangedWaferJointNames = null;
        static List<string> _lugJointNames = null;
        static List<string> _flangedAndWaferJointNames = null;
        static List<string> __lappedJoints = null;
        static List<string> __flangedWaferOrLappedJoints = null;
        static List<string> _lugAndWaferJointNames = null;

        /// <summary>
        /// Creates a list of Buttflanged (flanged/flange with no fittings) elements from the list of Joints
        /// </summary>
        public static List<P3dJoint> FlangedJoints
        {
            get
            {
                // Every ordered pair of flange end conditions is looked up. With 3 flange
                // conditions that is 3 × 3 = 9 lookups, and both (A,B) and (B,A) are included. The
                // same joint can come back from several pairs, so the Contains check keeps each
                // joint only once.
                if (_flangedJoints == null && !string.IsNullOrEmpty(JointsConfigFilePath))
                {
                    _flangedJoints = new List<P3dJoint>();
                    List<EndCondition> endConditions = PlantEndConditionConfigurations.FlangeEndConditions;
                    foreach (EndCondition first in endConditions)
                    {
                        foreach (EndCondition second in endConditions)
                        {
                            // The connection manager is fetched again for each pair. A
                            // non-ConnectionManager instance skips the lookup and leaves the list
                            // empty.
                            ConnectionManager connectionManager = _pipingProject.ConnectionManager as ConnectionManager;
                            if (connectionManager != null)
                            {
                                ArrayList jointList = connectionManager.Config.Joints.FindJointsForEndConditions(first.Name, second.Name);


                                if (jointList != null)
                                {
                                    foreach (P3dJoint item in jointList)
                                    {
                                        string description = item.Description;

                                        // Joints with fitting elements are left out, so this list
                                        // never holds compound joints.
                                        if (item.FittingElements.Count == 0)
                                        {
                                            if (_flangedJoints == null)
                                            {
                                                _flangedJoints = new List<P3dJoint>();
                                            }
                                            if (!_flangedJoints.Contains(item))
                                            {
                                                _flangedJoints.Add(item);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Empty when no pair matched.
                return _flangedJoints;
            }
        }
        /// <summary>
        /// Creates a list of Buttflanged (flanged/flange with no fittings) elements from the list of Joints
        /// </summary>
        public static List<string> FlangedJointNames
        {
            get
            {
                if (_flangedJointNames == null)
                {
                    // Built once from FlangedJoints and then kept until the cache is cleared.
                    _flangedJointNames = FlangedJoints.Select(item => item.Name).ToList();
                }
                return _flangedJointNames;
            }
        }

        /// <summary>
        /// Checks each item in the list <c>FlangedJoints</c> to see if the param joint name is contained in that list
        /// </summary>
        /// <param name="jointName">name of the joint</param>
        /// <returns>is the joint connector a flange</returns>
        public static bool IsFlangedJoint(string jointName)
        {
            // A null or empty name returns false before the list is read. Names are compared with
            // ordinal, case-sensitive string equality.
            return
                !string.IsNullOrEmpty(jointName) &&
                FlangedJoints.Any(o => o.Name == jointName);
        }


        /// <summary>
        /// Creates a list of Flanged (flange with no fittings) and wafer elements from the list of Joints
        /// </summary>
        public static List<P3dJoint> FlangedAndWaferJoints
        {
            get
            {
                if (_flangedAndWaferJoints == null && !string.IsNullOrEmpty(JointsConfigFilePath))
                {
                    _flangedAndWaferJoints = new List<P3dJoint>();
                    // Flange and wafer conditions are merged into one list, so the pairs cover
                    // flange–flange, flange–wafer and wafer–wafer. With 2 flange and 2 wafer
                    // conditions that is 4 × 4 = 16 lookups.
                    List<EndCondition> endConditions = PlantEndConditionConfigurations.FlangeEndConditions.Concat(
                        PlantEndConditionConfigurations.WaferEndConditions).ToList();
                    foreach (EndCondition first in endConditions)
                    {
                        foreach (EndCondition second in endConditions)
                        {
                            ConnectionManager connectionManager = _pipingProject.ConnectionManager as ConnectionManager;
                            if (connectionManager != null)
                            {
                                ArrayList jointList = connectionManager.Config.Joints.FindJointsForEndConditions(first.Name, second.Name);

                                if (jointList != null)
                                {
                                    foreach (P3dJoint item in jointList)
                                    {
                                        string description = item.Description;

                                        if (item.FittingElements.Count == 0)
                                        {
                                            if (_flangedAndWaferJoints == null)
                                            {
                                                _flangedAndWaferJoints = new List<P3dJoint>();
                                            }
                                            // The flange–wafer and wafer–flange pairs return the
                                            // same joint, and this check keeps it only once.
                                            if (!_flangedAndWaferJoints.Contains(item))
                                            {
                                                _flangedAndWaferJoints.Add(item);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                return _flangedAndWaferJoints;
            }
        }
        /// <summary>
        /// Creates a list of Flanged (flange with no fittings) and wafer elements from the list of Joints
        /// </summary>
        public static List<string> FlangedAndWaferJointNames
        {
            get
            {
                if (_flangedAndWaferJointNames == null)
                {
                    _flangedAndWaferJointNames = FlangedAndWaferJoints.Select(item => item.Name).ToList();
                }
                return _flangedAndWaferJointNames;
            }
        }

        /// <summary>
        /// Checks the lists <c>FlangedJoints</c> and <c>FlangedAndWaferJoints</c> to see if the param joint name is contained in them
        /// </summary>
        /// <param name="jointName">name of the joint</param>
        /// <returns>is the joint connector a flange and wafer and not just a flange</returns>
        public static bool IsFlangedAndWaferJoint(string jointName)
        {
            // True when the joint is in the flange-and-wafer list but not in the flange-only list.
            // In other words, at least one end is a wafer condition.
            return
                !string.IsNullOrEmpty(jointName) &&
                (!IsFlangedJoint(jointName)) && IsFlangedOrFlangedAndWaferJoint(jointName);
        }

        /// <summary>
        /// Checks each item in the list <c>FlangedAndWaferJoints</c> to see if the param joint name is contained in that list
        /// </summary>
        /// <param name="jointName">name of the joint</param>
        /// <returns>is the joint connector a flange and wafer or a flange</returns>
        public static bool IsFlangedOrFlangedAndWaferJoint(string jointName)
        {
            return
                !string.IsNullOrEmpty(jointName) &&
                FlangedAndWaferJoints.Any(o => o.Name == jointName);
        }

        /// <summary>
        /// Creates a list of Lap to Lapped elements from the list of Joints, may be joints with wafers in them also
        /// </summary>
        public static List<P3dJoint> LappedJoints
        {
            get
            {
                // A lapped condition is paired with every end condition in the project. A
                // non-lapped entry in LappedEndConditions is paired only with the other entries of
                // that list.
                if (_lappedJoints == null && !string.IsNullOrEmpty(JointsConfigFilePath))
                {
                    _lappedJoints = new List<P3dJoint>();
                    List<EndCondition> lappedEndConditions =
                        PlantEndConditionConfigurations.LappedEndConditions.ToList();
                    foreach (EndCondition first in lappedEndConditions)
                    {
                        // For a lapped first end, the opposite end can be any condition.
                        if (first.IsLappedEndType())
                        {
                            foreach (EndCondition second in PlantEndConditionConfigurations.EndConditions)
                            {
                                LappedJoints_Sub(first, second);
                            }
                        }
                        else
                        {
                            foreach (EndCondition second in lappedEndConditions)
                            {
                                // When the second end is lapped, every end condition is tried
                                // against it. This inner loop runs again for each non-lapped first
                                // entry, and the Contains check in LappedJoints_Sub drops the
                                // repeats.
                                if (second.IsLappedEndType())
                                {
                                    foreach (EndCondition secondB in PlantEndConditionConfigurations.EndConditions)
                                    {
                                        // The arguments are in the order (any, lapped) here, which
                                        // is the reverse of line 455. Together they cover both
                                        // orientations.
                                        LappedJoints_Sub(secondB, second);
                                    }
                                }
                                else
                                {
                                    LappedJoints_Sub(first, second);
                                }
                            }
                        }
                    }
                }
                return _lappedJoints;
            }
        }
        /// <summary>
        /// Adds the non-compound joints for one ordered pair of end conditions to _lappedJoints,
        /// which LappedJoints creates first, and skips any joint already present.
        /// </summary>
        static void LappedJoints_Sub(EndCondition endType1, EndCondition endType2)
        {
            ConnectionManager connectionManager = _pipingProject.ConnectionManager as ConnectionManager;
            if (connectionManager != null)
            {
                ArrayList jointList = connectionManager.Config.Joints.FindJointsForEndConditions(endType1.Name, endType2.Name);

                if (jointList != null)
                {
                    foreach (P3dJoint item in jointList)
                    {
                        string description = item.Description;

                        if (item.FittingElements.Count == 0)
                        {
                            if (_lappedJoints == null)
                            {
                                _lappedJoints = new List<P3dJoint>();
                            }
                            if (!_lappedJoints.Contains(item))
                            {
                                _lappedJoints.Add(item);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Creates a list of Lap to Lap elements from the list of Joints, may be joints with wafers in them also
        /// </summary>
        public static List<string> LappedJointNames
        {
            get
            {
                if (__lappedJoints == null)
                {
                    // Names follow the order of LappedJoints. This backing field holds strings
                    // even though its name matches the joint-list field.
                    __lappedJoints = LappedJoints.Select(item => item.Name).ToList();
                }
                return __lappedJoints;
            }
        }
        /// <summary>
        /// Checks each item in the list <c>LappedJoints</c> to see if the param joint name is contained in that list
        /// </summary>
        /// <param name="jointName">name of the joint</param>
        /// <returns>is the joint connector a lap</returns>
        public static bool IsLappedJoint(string jointName)
        {
            // Membership is based on the lapped-pair search above, not on the name pattern that
            // IsLapJoint uses, so the two methods can give different answers for the same joint.
            return
                !string.IsNullOrEmpty(jointName) &&
                LappedJoints.Any(o => o.Name == jointName);
        }

        /// <summary>
        /// Creates a list of joints with  Lap and/or flange /wafer elements from the list of Joints
        /// </summary>
        public static List<P3dJoint> FlangedWaferOrLappedJoints
        {
            get
            {
                if (_flangedWaferOrLappedJoints == null && !string.IsNullOrEmpty(JointsConfigFilePath))
                {
                    _flangedWaferOrLappedJoints = new List<P3dJoint>();
                    // Flange, wafer and lapped conditions are merged into one list. Lapped entries
                    // are then widened to every end condition in the same way as in LappedJoints.
                    List<EndCondition> endConditions = PlantEndConditionConfigurations.FlangeEndConditions.Concat(
                         PlantEndConditionConfigurations.WaferEndConditions).Concat(
                         PlantEndConditionConfigurations.LappedEndConditions).ToList();

                    foreach (EndCondition first in endConditions)
                    {
                        if (first.IsLappedEndType())
                        {
                            foreach (EndCondition second in PlantEndConditionConfigurations.EndConditions)
                            {
                                FlangedWaferOrLappedJoints_Sub(first, second);
                            }
                        }
                        else
                        {
                            foreach (EndCondition second in endConditions)
                            {
                                if (second.IsLappedEndType())
                                {
                                    foreach (EndCondition secondB in PlantEndConditionConfigurations.EndConditions)
                                    {
                                        // The order is (any, lapped), so a joint stored with the
                                        // lapped end second is also found.
                                        FlangedWaferOrLappedJoints_Sub(secondB, second);
                                    }
                                }
                                else
                                {
                                    FlangedWaferOrLappedJoints_Sub(first, second);
                                }
                            }
                        }
                    }
                }
                return _flangedWaferOrLappedJoints;
            }
        }

        /// <summary>
        /// Adds the non-compound joints for one ordered pair to _flangedWaferOrLappedJoints and
        /// skips duplicates.
        /// </summary>
        static void FlangedWaferOrLappedJoints_Sub(EndCondition endType1, EndCondition endType2)
        {
            ConnectionManager connectionManager = _pipingProject.ConnectionManager as ConnectionManager;
            if (connectionManager != null)
            {
                ArrayList jointList = connectionManager.Config.Joints.FindJointsForEndConditions(endType1.Name, endType2.Name);

                if (jointList != null)
                {
                    foreach (P3dJoint item in jointList)
                    {
                        string description = item.Description;

                        if (item.FittingElements.Count == 0)
                        {
                            if (_flangedWaferOrLappedJoints == null)
                            {
                                _flangedWaferOrLappedJoints = new List<P3dJoint>();
                            }
                            if (!_flangedWaferOrLappedJoints.Contains(item))
                            {
                                _flangedWaferOrLappedJoints.Add(item);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates a list of joints with lap and/or flanged (flange with no fittings) and wafer names from the list of Joints
        /// </summary>
        public static List<string> FlangedWaferOrLappedJointNames
        {
            get
            {
                if (__flangedWaferOrLappedJoints == null)
                {
                    // Names follow the order of FlangedWaferOrLappedJoints.
                    __flangedWaferOrLappedJoints = FlangedWaferOrLappedJoints.Select(item => item.Name).ToList();
                }
                return __flangedWaferOrLappedJoints;
            }
        }

        /// <summary>
        /// Checks each item in the list <c>FlangedWaferOrLappedJoints</c> to see if the param joint name is contained in that list
        /// </summary>
        /// <param name="jointName">name of the joint</param>
        /// <returns>is the joint connector a wafer with flange or a wafer with lap</returns>
        public static bool IsFlangedWaferOrLappedJoint(string jointName)
        {
            return
                !string.IsNullOrEmpty(jointName) &&
                FlangedWaferOrLappedJoints.Any(o => o.Name == jointName);
        }


        /// <summary>
        /// Creates a list of Lugged and wafer elements from the list of Joints
        /// </summary>
        public static List<P3dJoint> LugAndWaferJoints
        {
            get
            {
                if (_lugAndWaferJoints == null && !string.IsNullOrEmpty(JointsConfigFilePath))
                {
                    _lugAndWaferJoints = new List<P3dJoint>();
                    // Lug and wafer conditions are merged into one list, so the pairs cover
                    // lug–lug, lug–wafer and wafer–wafer.
                    List<EndCondition> endConditions = PlantEndConditionConfigurations.LugEndConditions.Concat(
                        PlantEndConditionConfigurations.WaferEndConditions).ToList();
                    foreach (EndCondition first in endConditions)
                    {
                        foreach (EndCondition second in endConditions)
                        {
                            ConnectionManager connectionManager = _pipingProject.ConnectionManager as ConnectionManager;
                            if (connectionManager != null)
                            {
                                ArrayList jointList = connectionManager.Config.Joints.FindJointsForEndConditions(first.Name, second.Name);

                                if (jointList != null)
                                {
                                    foreach (P3dJoint item in jointList)
                                    {
                                        string description = item.Description;

                                        if (item.FittingElements.Count == 0)
                                        {
                                            if (_lugAndWaferJoints == null)
                                            {
                                                _lugAndWaferJoints = new List<P3dJoint>();
                                            }
                                            if (!_lugAndWaferJoints.Contains(item))
                                            {
                                                _lugAndWaferJoints.Add(item);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                return _lugAndWaferJoints;
            }
        }
        /// <summary>
        /// Creates a list of Lugged and wafer names from the list of Joints
        /// </summary>
        public static List<string> LugAndWaferJointNames
        {
            get
            {
                if (_lugAndWaferJointNames == null)
                {
                    // Names follow the order of LugAndWaferJoints.
                    _lugAndWaferJointNames = LugAndWaferJoints.Select(item => item.Name).ToList();
                }
                return _lugAndWaferJointNames;
            }
        }

        /// <summary>
        /// Checks the lists <c>LugJoints</c> and <c>LugAndWaferJoints</c> to see if the param joint name is contained in them
        /// </summary>
        /// <param name="jointName">name of the joint</param>
        /// <returns>is the joint connector a lug and wafer and not just a lug</returns>
        public static bool IsLugAndWaferJoint(string jointName)
        {
            // True when the joint is in the lug-and-wafer list but not in LugJoints. Because
            // LugJoints is built from FlangedJoints, the two checks draw on different sources.
            return
                !string.IsNullOrEmpty(jointName) &&
                (!IsLugJoint(jointName)) && IsLugOrLugAndWaferJoint(jointName);
        }

        /// <summary>
        /// Checks each item in the list <c>LugAndWaferJoints</c> to see if the param joint name is contained in that list
        /// </summary>
        /// <param name="jointName">name of the joint</param>
        /// <returns>is the joint connector a lug and wafer or a lug</returns>
        public static bool IsLugOrLugAndWaferJoint(string jointName)
        {
            return
                !string.IsNullOrEmpty(jointName) &&
                LugAndWaferJoints.Any(o => o.Name == jointName);
        }





        /// <summary>
        /// Creates a list of Flanged Joint (flange/wafer,  no fittings) from the list of Joints
        /// </summary>
        public static List<P3dJoint> FlangedWaferJoints
        {
            get
            {
                if (_flangedWaferJoints == null && !string.IsNullOrEmpty(JointsConfigFilePath))
                {
                    _flangedWaferJoints = new List<P3dJoint>();
                    // This filters the merged flange/wafer list and does not query the
                    // configuration again. A joint is kept only when one side has a flange
                    // condition and the other side has a wafer condition, in either order.
                    foreach (P3dJoint joint in FlangedAndWaferJoints)
                    {
                        // Each side of a joint can list several end conditions. One matching entry
                        // on a side is enough for that side to count.
                        if ((JointContainsFLange(joint.EndConditions2) && JointContainsWafer(joint.EndConditions1)) ||
                            (JointContainsWafer(joint.EndConditions2) && JointContainsFLange(joint.EndConditions1)))
                        {
                            if (_flangedWaferJoints == null)
                            {
                                _flangedWaferJoints = new List<P3dJoint>();
                            }
                            if (!_flangedWaferJoints.Contains(joint))
                            {
                                _flangedWaferJoints.Add(joint);
                            }
                        }
                    }
                }
                return _flangedWaferJoints;
            }
        }
        /// <summary>
        /// Creates a list of FlangedWafer Joint names from the list of Joints
        /// </summary>
        public static List<string> FlangedWaferJointNames
        {
            get
            {
                if (_flangedWaferJointNames == null)
                {
                    // Names follow the order of FlangedWaferJoints.
                    _flangedWaferJointNames = FlangedWaferJoints.Select(item => item.Name).ToList();
                }
                return _flangedWaferJointNames;
            }
        }

        /// <summary>
        /// Checks each item in the list <c>FlangedWaferJoints</c> to see if the param joint name is contained in that list
        /// </summary>
        /// <param name="jointName">name of the joint</param>
        /// <returns>is the joint connector a flange and wafer joint</returns>
        public static bool IsFlangedWaferJoint(string jointName)
        {
            return
                !string.IsNullOrEmpty(jointName) &&
                FlangedWaferJoints.Any(o => o.Name == jointName);
        }

        /// <summary>
        /// Creates a list of WaferJoint (wafer/wafer,  no fittings) from the list of Joints
        /// </summary>
        public static List<P3dJoint> WaferWaferJoints
        {
            get
            {
                if (_waferWaferJoints == null && !string.IsNullOrEmpty(JointsConfigFilePath))
                {
                    _waferWaferJoints = new List<P3dJoint>();
                    // Only wafer conditions are paired here, so a joint with a flange on either
                    // end is never added.
                    List<EndCondition> endConditions = PlantEndConditionConfigurations.WaferEndConditions;
                    foreach (EndCondition first in endConditions)
                    {
                        foreach (EndCondition second in endConditions)
                        {
                            ConnectionManager connectionManager = _pipingProject.ConnectionManager as ConnectionManager;
                            if (connectionManager != null)
                            {
                                ArrayList jointList = connectionManager.Config.Joints.FindJointsForEndConditions(first.Name, second.Name);
                                if (jointList != null)
                                {
                                    foreach (P3dJoint item in jointList)
                                    {
                                        string description = item.Description;

                                        if (item.FittingElements.Count == 0)
                                        {
                                            if (_waferWaferJoints == null)
                                            {
                                                _waferWaferJoints = new List<P3dJoint>();
                                            }
                                            if (!_waferWaferJoints.Contains(item))
                                            {
                                                _waferWaferJoints.Add(item);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                return _waferWaferJoints;
            }
        }
        /// <summary>
        /// Creates a list of WaferWafer names from the list of Joints
        /// </summary>
        public static List<string> WaferWaferJointNames
        {
            get
            {
                if (_waferWaferJointNames == null)
                {
                    // Names follow the order of WaferWaferJoints.
                    _waferWaferJointNames = WaferWaferJoints.Select(item => item.Name).ToList();
                }
                return _waferWaferJointNames;
            }
        }

        /// <summary>
        /// Checks each item in the list <c>WaferWaferJoints</c> to see if the param joint name is contained in that list
        /// </summary>
        /// <param name="jointName">name of the joint</param>
        /// <returns>is the joint connector a wafer and wafer joint</returns>
        public static bool IsWaferWaferJoint(string jointName)
        {
            return
                !string.IsNullOrEmpty(jointName) &&
                WaferWaferJoints.Any(o => o.Name == jointName);
        }

        /// <summary>
        /// Creates a list of FlangedFlange Joint (flange/flange,  no fittings) from the list of Joints
        /// </summary>
        public static List<P3dJoint> FlangedFlangedJoints
        {
            get
            {
                if (_flangedFlangedJoints == null && !string.IsNullOrEmpty(JointsConfigFilePath))
                {
                    _flangedFlangedJoints = new List<P3dJoint>();
                    // Only flange conditions are paired here, so this matches the search in
                    // FlangedJoints.
                    List<EndCondition> endConditions = PlantEndConditionConfigurations.FlangeEndConditions;
                    foreach (EndCondition first in endConditions)
                    {
                        foreach (EndCondition second in endConditions)
                        {
                            ConnectionManager connectionManager = _pipingProject.ConnectionManager as ConnectionManager;
                            if (connectionManager != null)
                            {
                                ArrayList jointList = connectionManager.Config.Joints.FindJointsForEndConditions(first.Name, second.Name);

                                if (jointList != null)
                                {
                                    foreach (P3dJoint item in jointList)
                                    {
                                        string description = item.Description;

                                        if (item.FittingElements.Count == 0)
                                        {
                                            if (_flangedFlangedJoints == null)
                                            {
                                                _flangedFlangedJoints = new List<P3dJoint>();
                                            }
                                            if (!_flangedFlangedJoints.Contains(item))
                                            {
                                                _flangedFlangedJoints.Add(item);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                return _flangedFlangedJoints;
            }
        }
        /// <summary>
        /// Creates a list of FlangedFlange Joint names from the list of Joints
        /// </summary>
        public static List<string> FlangedFlangedJointNames
        {
            get
            {
                if (_flangedFlangedJointNames == null)
                {
                    // Names follow the order of FlangedFlangedJoints.
                    _flangedFlangedJointNames = FlangedFlangedJoints.Select(item => item.Name).ToList();
                }
                return _flangedFlangedJointNames;
            }
        }

        /// <summary>
        /// Checks each item in the list <c>FlangedFlangedJoints</c> to see if the param joint name is contained in that list
        /// </summary>
        /// <param name="jointName">name of the joint</param>
        /// <returns>is the joint connector a flange to flange joint</returns>
        public static bool IsFlangedFlangedJoint(string jointName)
        {
            return
                !string.IsNullOrEmpty(jointName) &&
                FlangedFlangedJoints.Any(o => o.Name == jointName);
        }



        /// <summary>
        /// Creates a list of Lug joints from the list of Joints
        /// </summary>
        public static List<P3dJoint> LugJoints
        {
            get
            {
                if (_lugJoints == null && !string.IsNullOrEmpty(JointsConfigFilePath))
                {
                    _lugJoints = new List<P3dJoint>();
                    // Only joints that are already in FlangedJoints are checked, so a lug joint
                    // that the flange pair search does not find never appears here.
                    foreach (P3dJoint joint in FlangedJoints)
                    {
                        // One lug condition on either side is enough.
                        if (JointContainsLug(joint.EndConditions2) || JointContainsLug(joint.EndConditions1))
                        {
                            if (_lugJoints == null)
                            {
                                _lugJoints = new List<P3dJoint>();
                            }
                            if (!_lugJoints.Contains(joint))
                            {
                                _lugJoints.Add(joint);
                            }
                        }
                    }
                }
                return _lugJoints;
            }
        }
        /// <summary>
        /// Creates a list of Lug joint names from the list of Joints
        /// </summary>
        public static List<string> LugJointNames
        {
            get
            {
                if (_lugJointNames == null)
                {
                    // Names follow the order of LugJoints.
                    _lugJointNames = LugJoints.Select(item => item.Name).ToList();
                }
                return _lugJointNames;
            }
        }

        /// <summary>
        /// Checks each item in the list <c>LugJoints</c> to see if the param joint name is contained in that list
        /// </summary>
        /// <param name="jointName">name of the joint</param>
        /// <returns>is the joint connector a lug joint</returns>
        public static bool IsLugJoint(string jointName)
        {
            return
                !string.IsNullOrEmpty(jointName) &&
                LugJoints.Any(o => o.Name == jointName);
        }



        /// <summary>
        /// Every element of the ArrayList must be a string. The foreach cast throws
        /// InvalidCastException on any other type. An empty list returns false.
        /// </summary>
        public static bool JointContainsLug(ArrayList endConditions)
        {
            foreach (string lc in endConditions)
            {
                if (PlantEndConditionConfigurations.IsLugEndCondition(lc))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same rules as JointContainsLug: the elements must be strings, and an empty list returns
        /// false.
        /// </summary>
        public static bool JointContainsWafer(ArrayList endConditions)
        {
            foreach (string lc in endConditions)
            {
                if (PlantEndConditionConfigurations.IsWaferEndCondition(lc))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same rules as JointContainsLug, with the test done against the flanged end conditions.
        /// </summary>
        public static bool JointContainsFLange(ArrayList endConditions)
        {
            foreach (string lc in endConditions)
            {
                if (PlantEndConditionConfigurations.IsFlangedEndCondition(lc))
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// This matches "LAP" anywhere in the name, ignoring case. For example, "FLAPPED" matches
        /// as well as "LAP". It is a text match and not a lookup in the lapped condition list.
        /// </summary>
        public static bool JointContainsLap(ArrayList endConditions)
        {
            List<string> lapEndConditions = endConditions.Cast<string>().ToList().Where(o => LapCheck.IsMatch(o)).ToList();
            return lapEndConditions != null && lapEndConditions.Count > 0;
        }

        static readonly Regex LugCheck = new Regex(@"\A.*LUG.*\z", RegexOptions.IgnoreCase);
        static Regex LapCheck = new Regex(@"\A.*LAP.*\z", RegexOptions.IgnoreCase);

        /// <summary>
        /// False when no joint has this name. Both plain and compound joints are searched.
        /// </summary>
        public static bool IsLapJoint(string jointName)
        {
            P3dJoint joint = GetJoint(jointName);
            return joint != null && (JointContainsLap(joint.EndConditions2) || JointContainsLap(joint.EndConditions1));
        }

        /// <summary>
        /// Plain joints are searched first, and compound joints only when no plain joint has the
        /// name. If several joints share a name, the first one in configuration order is returned.
        /// </summary>
        public static P3dJoint GetJoint(string jointName)
        {
            List<P3dJoint> pJs = Joints.Where(o => o.Name == jointName).ToList();
            if (pJs == null || pJs.Count == 0)
            {
                pJs = CompoundJoints.Where(o => o.Name == jointName).ToList();
            }
            if (pJs != null && pJs.Count > 0)
            {
                return pJs[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Gets a P3dJoint for the two supplied end conditions
        /// or null if none found.
        /// </summary>
        public static P3dJoint GetJoint(string endCondition1, string endCondition2)
        {
            P3dJoint foundJoint = null;

            ConnectionManager connectionManager = _pipingProject.ConnectionManager as ConnectionManager;

            if (connectionManager != null)
            {
                ArrayList jointList = connectionManager.Config.Joints.FindJointsForEndConditions(endCondition1, endCondition2);

                // When several joints match the pair, the first one returned by the configuration
                // wins. Compound joints are not filtered out here.
                if (jointList != null && jointList.Count > 0)
                {
                    foundJoint = (P3dJoint)jointList[0];
                }
            }

            return foundJoint;
        }

        /// <summary>
        /// Same rules as JointContainsLug, with the test done against the special end conditions.
        /// </summary>
        public static bool JointContainsSpecial(ArrayList endConditions)
        {
            foreach (string lc in endConditions)
            {
                if (PlantEndConditionConfigurations.IsSpecialEndCondition(lc))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// False when no joint has this name. Both plain and compound joints are searched.
        /// </summary>
        public static bool IsSpecialJoint(string jointName)
        {
            P3dJoint joint = GetJoint(jointName);
            return joint != null && (JointContainsSpecial(joint.EndConditions2) || JointContainsSpecial(joint.EndConditions1));
        }


        /// <summary>
        /// Works out a list of the end conditions possible  from a given Joints config based on another
        /// end Condition
        /// </summary>
        /// <param name="filterFlangeEndTyp">the already selected  end condition </param>
        /// <returns>list of string representing the end conditions possible</returns>
        public static List<string> GetMatchingEndTypes(string filterFlangeEndTyp)
        {
            // The given condition is looked for on both sides of each plain joint, and the
            // conditions on the opposite side are collected. For example, joints (A|B) and (C|A)
            // with filter A give B and C. Compound joints are not included.
            List<ArrayList> endConditions1 = Joints.Where(o => o.EndConditions1.Contains(filterFlangeEndTyp)
                ).Select(q => (q.EndConditions2)).ToList();

            List<ArrayList> endConditions2 = Joints.Where(o => o.EndConditions2.Contains(filterFlangeEndTyp)
               ).Select(q => (q.EndConditions1)).ToList();
            List<string> possibleEndConditions = new List<string>();
            foreach (ArrayList ar in endConditions1.Concat<ArrayList>(endConditions2))
            {
                foreach (string s in ar)
                {
                    // The same condition can come from several joints, so each one is kept only
                    // once.
                    if (!possibleEndConditions.Contains(s))
                    {
                        possibleEndConditions.Add(s);
                    }
                }
            }
            // Sorted with the current culture's string comparison, so the order can change with
            // the culture.
            possibleEndConditions.Sort();
            return possibleEndConditions;
        }
    }
}
