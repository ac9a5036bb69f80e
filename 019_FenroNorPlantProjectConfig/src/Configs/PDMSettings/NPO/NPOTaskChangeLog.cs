using Autodesk.ProcessPower.ProjectManager;
using FenroNor.PlantToolLogger;
using log4net;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.PDMSettings.NPO
{
    /// <summary>
    /// The NPO Task Change-Log holds the import readiness, the time stamps and the user of an NPO task.
    /// </summary>
    [XmlRoot("ChangeLog")]
    public class NPOTaskChangeLog
    {
        private static ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }

        #region constructr
        public NPOTaskChangeLog()
        {
        }

        public NPOTaskChangeLog(bool readyForImport, string timeStamp, string user, string saveTimeStamp) : this()
        {
            ReadyForImport = readyForImport;
            TimeStamp = timeStamp;
            User = user;
            SaveTimeStamp = saveTimeStamp;
        }
        #endregion constructr

        #region properties

        [XmlAttribute("readyForImport")]
        public bool ReadyForImport { get; set; }
        /// <summary>
        /// A false value is left out of the XML. Loading then gives the default false, so the value
        /// survives a save and load.
        /// </summary>
        public bool ShouldSerializeReadyForImport()
        {
            return ReadyForImport;
        }

        [XmlAttribute("timeStamp")]
        public string TimeStamp { get; set; }
        public bool ShouldSerializeTimeStamp()
        {
            // Null, empty and whitespace-only values are left out of the XML and load back as
            // null. A whitespace-only value therefore no longer compares equal to its reloaded
            // copy.
            return !string.IsNullOrWhiteSpace(TimeStamp);
        }

        [XmlAttribute("user")]
        public string User { get; set; }
        public bool ShouldSerializeUser()
        {
            return !string.IsNullOrWhiteSpace(User);
        }

        [XmlAttribute("saveTimeStamp")]
        public string SaveTimeStamp { get; set; }
        public bool ShouldSerializeSaveTimeStamp()
        {
            return !string.IsNullOrWhiteSpace(SaveTimeStamp);
        }


        /// <summary>
        /// Used for debug purposes only... not more
        /// </summary>
        public override string ToString()
        {
            return $"{base.ToString()}, {this.User}, {this.ReadyForImport}, {this.TimeStamp}, <{this.SaveTimeStamp}> ";
        }




        #endregion properties

        #region Loader

        [XmlIgnore]
        public bool IsLoading { get; set; }

        [XmlIgnore]
        public bool IsCloning { get; set; }

        [XmlIgnore]
        public bool IsLoadingOrCloning { get { return (IsLoading || IsCloning); } }
        #endregion Loader

        #region IsChanged

        public bool HasChanges()
        {
            // This goes through operator != and the static Equals, so a null SaveCopy counts as a
            // change; until MakeSaveCopy is called, HasChanges always returns true.
            if (this != this.SaveCopy)
            {
                return true;
            }
            else if (AreTablesMissing())
            {
                return true;
            }
            return false;
        }

        public bool AreTablesMissing()
        {
            return false;
        }

        public bool HasErrors()
        {
            return false;
        }
        #endregion IsChanged

        #region save and init

        /// <summary>
        /// Save Copy is used to define whether an there are unsaved Information or the current state is fine. IsChange will be "true" when SaveCopy is null
        /// </summary>
        public void MakeSaveCopy()
        {
            // The copy is a separate instance, so later edits to this object show up as
            // differences in HasChanges.
            this.SaveCopy = Clone(true);
        }

        /// <summary>
        /// Save Copy is used to store the Settings data when last time the unit or one of it subblocks were saved. It is used to determinate whether the user did make changes or not. This Information is used to avoid change the modified flag, when the bubbled Config.Settings will be set as Save Data after a save process. It has nothing to do with a filesave as command.
        /// </summary>
        [XmlIgnore]
        public NPOTaskChangeLog SaveCopy { get; set; }
        #endregion save and init
        /// <summary>
        /// Not Used, use SaveCopy only
        /// </summary>
        public bool IsValid()
        {
            return true;
        }

        #region clone

        /// <summary>
        /// Creates a new instance holding the same property values.
        /// </summary>
        /// <param name="makeSaveCopy">Make a Save Copy reference</param>
        /// <returns>a cloned object</returns>
        public NPOTaskChangeLog Clone(
            bool makeSaveCopy = false
        )
        {
            NPOTaskChangeLog newObj = new NPOTaskChangeLog();
            newObj.AssignFrom(this, makeSaveCopy);
            return newObj;
        }

        /// <summary>
        /// Assign the property values of another instance
        /// </summary>
        /// <param name="src">source instance</param>
        /// <param name="makeSaveCopy">Make a Save Copy reference</param>
        public void AssignFrom(NPOTaskChangeLog src, 
            bool makeSaveCopy = false
            )
        {
            // The flag is raised on both source and target so that code reading IsLoadingOrCloning
            // can tell a copy apart from a user edit.
            src.IsCloning = this.IsCloning = true;
            try
            {
                // Only the four persisted values are copied. SaveCopy and the loading flags of the
                // target are kept.
                this.ReadyForImport = src.ReadyForImport;
                this.TimeStamp = src.TimeStamp;
                this.User = src.User;
                this.SaveTimeStamp = src.SaveTimeStamp;
            }
            catch (Exception e)
            {
                // The error is logged and swallowed, so the target may hold only part of the
                // source values.
                Log.Error(e.Message, e);
            }
            finally
            {
                // The flags are always reset, even after a failed copy, so neither instance stays
                // marked as cloning.
                src.IsCloning = this.IsCloning = false;
            }
        }

        #endregion clone


        #region writing to db, create and update tables if so


        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            // The return value reports unsaved changes against SaveCopy, not database changes.
            bool hasChanges = HasChanges();

            bool dbChanges = false;

            // The caller's flag is only ever raised here and never cleared, so it can gather
            // results over several projects.
            prjDbChanges = prjDbChanges || dbChanges;
            return hasChanges;
        }
        #endregion writing to db, create and update tables if so


        #region ultra deep compare !
        public bool Compare(NPOTaskChangeLog second)
        {
            if (second is null)
            {
                return false;
            }

            // Compare simple properties of the class
            if (this.ReadyForImport != second.ReadyForImport || 
                this.TimeStamp != second.TimeStamp ||
                this.User != second.User ||
                this.SaveTimeStamp != second.SaveTimeStamp)
            {
                return false;
            }

            return true;
        }

        public static bool Equals(object first, object second)
        {
            if (first is null && second is null)
            {
                return true;
            }

            if (first is null)
            {
                return false;
            }

            if (second is null)
            {
                return false;
            }
            // Both arguments are cast without a type check, so any non-null object of another type
            // throws InvalidCastException. This static method hides object.Equals(object, object),
            // and both operators rely on it.
            return ((NPOTaskChangeLog)first).Compare((NPOTaskChangeLog)second);
        }
        /// <summary>
        /// Overriding the Object.Equals
        /// </summary>
        public override bool Equals(object second)
        {
            if (second is null)
            {
                return false;
            }
            // Other types yield null here and compare as not equal instead of throwing.
            NPOTaskChangeLog secondProp = second as NPOTaskChangeLog;

            return (secondProp is object && Compare(secondProp));
        }


        public static bool operator ==(NPOTaskChangeLog first, NPOTaskChangeLog second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(NPOTaskChangeLog first, NPOTaskChangeLog second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            int hash = ((7 * 3) ^ ReadyForImport.GetHashCode()) * 3;
            // A null string turns the whole expression into null, and ?? 0 then resets the
            // accumulated hash to 0, dropping the earlier fields. The result still depends only on
            // the compared fields, so equal objects get equal hashes. Example for the first step:
            // ReadyForImport true gives (21 ^ 1) * 3 = 60, and false gives 21 * 3 = 63.
            hash = ((hash ^ TimeStamp?.GetHashCode()) ?? 0) * 3;
            hash = ((hash ^ User?.GetHashCode()) ?? 0) * 3;
            hash = (hash ^ SaveTimeStamp?.GetHashCode()) ?? 0;
            return hash;
        }
        #endregion ultra deep compare !


    }
}
