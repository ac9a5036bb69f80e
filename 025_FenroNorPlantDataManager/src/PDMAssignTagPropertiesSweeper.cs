/*
 * Removes plain property picks from the assign-tag-properties configuration when a pick names a
 * property that feeds a tag format for its class. Run gets the config and the current project,
 * then sweeps the P&ID and Piping class lists. For each class, SweepClasses asks
 * CollectTagFormatRelatedPropertyNames for the tag-related names. That method calls
 * AddTagFormatPartsToSet for the class format and for each additional format found along the
 * base-class chain. Removals edit the config lists in place, and the config is saved inside an
 * open/close of the settings zip only when something was removed.
 */
using System;
using System.Collections.Generic;
using FenroNor.ElriTor;
using FenroNor.ElriTor.Tag;
using FenroNor.PlantProjectConfig;
using log4net;
using AssignTagPropertiesConfig = FenroNor.PlantProjectConfig.Configs.AssignTagPropertiesConfig;

namespace FenroNor.PlantDataManager
{
    /// <summary>
    /// PDM host-side cleaner for AssignTagPropertiesConfig: removes plain,
    /// unqualified picks (BSG_KKS_TAGNO, u_blockname, section …) that are
    /// derived from the class TagFormat's Tag-parts or from an
    /// AdditionalTagFormat configured along the base-class chain.
    /// Only Tag-format-related picks are removed; plain user-wanted picks
    /// for this equipment are kept.
    /// </summary>
    internal static class PDMAssignTagPropertiesSweeper
    {
        private static ILog Log => PlantToolLogger.LogHelper.Log();

        public static void Run()
        {
            bool changed = false;
            try
            {
                AssignTagPropertiesConfig.UsedClasses config = SettingsManager.Instance ?.AssignTagPropertiesConfiguration;
                if (config == null)
                {
                    return;
                }

                ProjectManager project = Manager.Instance ?.CurrentProject;
                if (project == null)
                {
                    return;
                }

                // `|=` always evaluates its right-hand side, so the Piping sweep still runs when
                // the P&ID sweep has already removed something.
                changed |= SweepClasses(config.PnIdClasses, project.PidProjectPartManager, ProjectPartType.PnId, config);
                changed |= SweepClasses(config.P3dClasses, project.PipingProjectPartManager, ProjectPartType.Piping, config);

                if (!changed)
                {
                    return;
                }

                // If the zip cannot be opened, the in-memory lists stay cleaned but nothing is
                // written.
                if (SettingsManager.Instance.OpenZipFile(true))
                {
                    try
                    {
                        config.Save(false);
                        Log.Info("PDMAssignTagPropertiesSweeper: saved cleaned AssignTagProperties.xml");
                    }
                    finally
                    {
                        // Runs after a successful open even if Save throws; that exception then
                        // reaches the outer catch and is only logged.
                        SettingsManager.Instance.CloseZipFile();
                    }
                }
                else
                {
                    Log.Warn("PDMAssignTagPropertiesSweeper: zip checkout failed, cleaned config not saved");
                }
            }
            catch (Exception ex)
            {
                Log.Error("PDMAssignTagPropertiesSweeper.Run", ex);
            }
        }

        /// <summary>
        /// Returns true if at least one property was removed from any class in this list. The whole
        /// config is passed on so the collector can read entries for base classes from the same
        /// list.
        /// </summary>
        private static bool SweepClasses(List<AssignTagPropertiesConfig.UsedClass> classes, ProjectPartManager ppm, ProjectPartType partType, AssignTagPropertiesConfig.UsedClasses config)
        {
            if (classes == null || ppm?.Database == null)
            {
                return false;
            }

            bool changed = false;
            foreach (AssignTagPropertiesConfig.UsedClass uc in classes)
            {
                if (uc?.Properties == null)
                {
                    continue;
                }

                HashSet<string> relatedNames = CollectTagFormatRelatedPropertyNames(uc.Name, ppm.Database, partType, config);
                if (relatedNames == null || relatedNames.Count == 0)
                {
                    continue;
                }

                // Matches are gathered first and removed afterwards, because removing from
                // uc.Properties while a foreach enumerates it would throw
                // InvalidOperationException.
                List<AssignTagPropertiesConfig.UsedProperty> toRemove = null;
                foreach (AssignTagPropertiesConfig.UsedProperty up in uc.Properties)
                {
                    if (up == null)
                    {
                        continue;
                    }

                    // Plain unqualified Tag/section pick derived from the TagFormat
                    // (no relation, no AdditionalTagFormat of its own) → unwanted.
                    // Explicit relation/AdditionalTagFormat picks are user intent.
                    if (string.IsNullOrEmpty(up.RelatedClass) &&
                        string.IsNullOrEmpty(up.AdditionalTagFormat) &&
                        !string.IsNullOrEmpty(up.Name) &&
                        relatedNames.Contains(up.Name))
                    {
                        // Created lazily, so classes without matches allocate nothing. Example: if
                        // the class TagFormat has a Property part "u_blockname", then a pick named
                        // "u_blockname" with empty RelatedClass and AdditionalTagFormat lands
                        // here. The same name with RelatedClass set is kept.
                        toRemove ??= new List<AssignTagPropertiesConfig.UsedProperty>();
                        toRemove.Add(up);
                    }
                }

                if (toRemove != null)
                {
                    foreach (AssignTagPropertiesConfig.UsedProperty up in toRemove)
                    {
                        uc.Properties.Remove(up);
                        changed = true;
                        Log.Debug($"PDMAssignTagPropertiesSweeper: removed {uc.Name}.{up.Name} (tag-format-related plain pick, {partType})");
                    }
                }
            }

            return changed;
        }

        /// <summary>
        /// Property names that belong to the Tag family for a class:
        /// every property referenced by the class TagFormat, every property
        /// carrying an AdditionalTagFormat in the config along the base-class
        /// chain together with the properties referenced by those formats,
        /// plus the literal 'Tag'. Name-agnostic (BSG_KKS_TAGNO, u_blockname,
        /// xp_tagno, section, …).
        /// </summary>
        private static HashSet<string> CollectTagFormatRelatedPropertyNames(string className, IDatabase_ db, ProjectPartType partType, AssignTagPropertiesConfig.UsedClasses config)
        {
            // Seeded with "Tag", so a plain pick named exactly "Tag" is removed for every class.
            // The comparer is ordinal, so "tag" does not match.
            HashSet<string> names = new HashSet<string>(StringComparer.Ordinal) { "Tag" };
            if (string.IsNullOrEmpty(className) || db == null)
            {
                // With no class name or database, only "Tag" counts as related.
                return names;
            }

            try
            {
                IClassDefinition cd = db.GetClassDefinition(className);
                if (cd == null)
                {
                    return names;
                }

                // Collect the class TagFormat, then the config's own
                // AdditionalTagFormat entries along the base-class chain.
                HashSet<string> visitedFormats = new HashSet<string>(StringComparer.Ordinal);

                string classFormat = cd.TagFormatName;
                if (!string.IsNullOrEmpty(classFormat))
                {
                    // Recording the class format here keeps a repeat of it as an
                    // AdditionalTagFormat from being looked up again.
                    visitedFormats.Add(classFormat);
                    AddTagFormatPartsToSet(db, classFormat, names);
                }

                // Uses the list for the same part type; any type other than Piping reads the P&ID
                // list.
                List<AssignTagPropertiesConfig.UsedClass> configClasses = partType == ProjectPartType.Piping
                    ? config?.P3dClasses
                    : config?.PnIdClasses;

                if (configClasses != null)
                {
                    // Walks from the class up through BaseClass until null, so entries configured
                    // on ancestors also count for this class.
                    for (IClassDefinition cur = cd; cur != null; cur = cur.BaseClass)
                    {
                        foreach (AssignTagPropertiesConfig.UsedClass uc in configClasses)
                        {
                            if (uc.Name != cur.Name || uc.Properties == null)
                            {
                                continue;
                            }

                            foreach (AssignTagPropertiesConfig.UsedProperty up in uc.Properties)
                            {
                                if (string.IsNullOrEmpty(up.AdditionalTagFormat) || string.IsNullOrEmpty(up.Name))
                                {
                                    continue;
                                }

                                // The carrier property's own name is added as well. A plain pick
                                // of that name elsewhere in the class is then removed, while the
                                // carrier entry is kept because its AdditionalTagFormat is not
                                // empty.
                                names.Add(up.Name);
                                // HashSet.Add returns false for a name already present, so each
                                // format is expanded at most once per call.
                                if (visitedFormats.Add(up.AdditionalTagFormat))
                                {
                                    AddTagFormatPartsToSet(db, up.AdditionalTagFormat, names);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The names gathered before the failure are still returned, so the sweep goes on
                // with a partial set.
                Log.Error($"PDMAssignTagPropertiesSweeper.CollectTagFormatRelatedPropertyNames({className})", ex);
            }

            return names;
        }

        private static void AddTagFormatPartsToSet(IDatabase_ db, string tagFormatName, HashSet<string> set)
        {
            try
            {
                // Nothing is added if the lookup yields null, an object that is not a TagFormat,
                // or a format without parts.
                if (!(db?.GetTagFormatByName(tagFormatName) is TagFormat tf) || tf.Parts == null)
                {
                    return;
                }

                foreach (TagPart part in tf.Parts)
                {
                    // Only parts of type Property with a property name contribute; other part
                    // types are skipped.
                    if (part.TagPartType == TagPartType.Property && !string.IsNullOrEmpty(part.Property))
                    {
                        set.Add(part.Property);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged and swallowed, so a failing format lookup does not stop the caller from
                // collecting the remaining formats.
                Log.Error($"PDMAssignTagPropertiesSweeper.AddTagFormatPartsToSet({tagFormatName})", ex);
            }
        }
    }
}
