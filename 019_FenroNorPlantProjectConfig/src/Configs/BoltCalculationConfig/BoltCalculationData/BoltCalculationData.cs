/*
 * Works out which bolt catalog entries fit a group of connected flanged parts and assembles its
 * bolt parts. It picks a pipe spec, searches flange standards across language and region keys,
 * then matches joint, pressure class and nominal diameter. It then adds nut and washer lengths to
 * the clamping length and picks a standard bolt length from the length standards. GetBoltParts
 * drives the flow by calling GetBoltPartsNominalDiameterData and then GetBoltSingleParts.
 * GetBoltSingleParts runs GetBoltSingleParts_NutAndMore before GetBoltSingleParts_Bolt and passes
 * running lengths, weights, counts and calculation texts between them by ref. Settings, data
 * handlers and project tables are cached lazily, and Reset, run at construction and on project
 * open or close, clears them.
 */
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltCalculation;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltLengthStandards;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltParts;
using FenroNor.PlantProjectConfig.DataHandler;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using Autodesk.ProcessPower.Common;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.P3dConnectionManager;
using Autodesk.ProcessPower.P3dProjectParts;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.ProjectManager;
using log4net;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltCalculationData
{
    using BoltLengthStandards = FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltLengthStandards.BoltLengthStandards;
	/// <summary>
	/// Holds per-instance caches (settings, data handlers, project tables) that are filled lazily
	/// and dropped together by Reset.
	/// </summary>
	public class BoltCalculationData
	{
		/// <summary>
		/// Selects the DataHandler implementation that GetDataHandler creates; None and Excel have
		/// no case there and make it throw NotImplementedException.
		/// </summary>
		public enum DatabaseType
		{
			None,
			SQLite,
			OleDB,
			PlantCatalog,
			PlantDataCache,
			Excel
		}

		#region Logging

		/// <summary>
		/// Evaluated through LogHelper.Log() on every access; no logger is stored in the class.
		/// </summary>
		private static ILog Log => LogHelper.Log();

		#endregion

		#region Variables

		/// <summary>
		/// Outer key is the database type and inner key is the catalog path, so the same path
		/// opened as two types gets two handlers; null until the first GetDataHandler call and
		/// again after ResetDatabase.
		/// </summary>
		private Dictionary<DatabaseType, Dictionary<string, DataHandler.DataHandler>> _dataHandlers;
		/// <summary>
		/// Null means not loaded; the Settings getter reloads it through Refresh on next access.
		/// </summary>
		private BoltCalculationSettings _settings;
		/// <summary>
		/// Piping project part, cached by GetBoltPropertyDisplayName and cleared by ResetUtils.
		/// </summary>
		private Project _project;
		/// <summary>
		/// Loaded once per project by GetBoltPropertyDisplayName as a fallback source for column
		/// display names.
		/// </summary>
		private PnPTable _engineeringItemsTable;
		/// <summary>
		/// Second fallback table for display names, loaded and cleared like the engineering items
		/// table.
		/// </summary>
		private PnPTable _boltSetTable;

		// Indexed bolt catalog tables (parent-row filters used by every FillBy(parent) call)
		private static readonly string[] _parentIndexedBoltCatalogTables = new string[]
		{
			"BoltPartDefinitions",
			"BoltPartDefinitionsLink",
			"NominalDiameters",
			"PressureClasses",
			"Joints",
			"FlangeStandards",
			"Standards",
			"StandardLengths",
		};

		#endregion

		#region PUBLIC EVENTS

		/// <summary>
		/// Raised by Refresh after settings are loaded; the sender is the BoltCalculationSettings
		/// singleton, not this instance.
		/// </summary>
		public static event EventHandler SyncTablesAndJointsEvent;

		/// <summary>
		/// Raised by Reset so listeners can drop data built from the previous settings.
		/// </summary>
		public static event EventHandler ResetSyncTablesAndJointsEvent;

		#endregion

		#region BOLT OBJECTS

		/// <summary>
		/// Part of the Reset sequence; it clears nothing because no bolt part state is kept between
		/// calls.
		/// </summary>
		public void ResetBoltParts()
		{
		}

		// additional method to find more detailed bolt specification in a catalog
		public bool GetBoltParts(ConnectedPartCollection flangedGroup)
		{
			// Returns false without any lookup when bolt calculation is disabled or the group is
			// null or empty; otherwise the result comes from GetBoltSingleParts, which is false
			// when no diameter data was found.
			if (Settings.Enabled && flangedGroup != null && flangedGroup.Count > 0)
			{
				var boltPartsSpec = Settings.BoltParts;
				var specName = flangedGroup.SpecName;
				// Takes whichever spec of the two ends is not the current SpecName, e.g. SpecName
				// "A" equal to FirstSpecName "A" with SecondSpecName "B" gives "B".
				var alternativeSpecName = flangedGroup.SpecName == flangedGroup.FirstSpecName ? flangedGroup.SecondSpecName : flangedGroup.FirstSpecName;
				var referenceFlangeStd = flangedGroup.ReferenceFlangeStd;
				BoltPartsDiameter nominalDiameterData = null;

				// different for language and region settings
				var languageKeys = new List<string>();
				// Search order of localization keys: the configured region key when regions are
				// preferred, then the configured language key, then the current culture name in
				// upper case if regions are preferred, then its two-letter language code, and
				// finally null as the neutral entry.
				if (Settings.BoltLanguageClass.RegionPrefered)
				{
					languageKeys.Add(Settings.BoltLanguageClass.RegionKey);
				}
				languageKeys.Add(Settings.BoltLanguageClass.LanguageKey);

				// get current culture
				var plantCulture = PlantToolsResources.Culture;
				if (Settings.BoltLanguageClass.RegionPrefered)
				{
					// Culture name "de-DE" becomes "DE-DE"; it is skipped when already in the
					// list, but the configured keys themselves are not checked for duplicates.
					var plantCultureRegion = plantCulture.Name.ToUpper();
					if (!languageKeys.Contains(plantCultureRegion))
					{
						languageKeys.Add(plantCultureRegion);
					}
				}
				// Two-letter code such as "DE"; after this the null key is appended so neutral
				// flange standards are searched last.
				var plantCultureLang = plantCulture.TwoLetterISOLanguageName.ToUpper();
				if (!languageKeys.Contains(plantCultureLang))
				{
					languageKeys.Add(plantCultureLang);
				}

				// finally add neutral for inch/metric flanges
				languageKeys.Add(null);

				// get project units
				var myProject = PlantApplication.CurrentProject.ProjectParts["Piping"] as PipingProject;
				// Compares the project's unit string with the enum name; true enables the extra
				// alternative-unit diameter candidates in GetBoltPartsNominalDiameterData.
				var isImperialMetric = myProject.ProjectUnits == ProjectUnitsType.ImperialMetric.ToString();

				// get spec with bolt objects for the group
				// follow the same way as in PlantJointConfigurations (NominalDiameterClass on instead of equal string values)
				if (string.IsNullOrEmpty(specName) || !boltPartsSpec.SpecNamesList.Contains(specName))
				{
					// Fallback order: keep the group's spec if the bolt parts list contains it,
					// else use the other end's spec (written back to the group), else use the
					// default spec name.
					if (string.IsNullOrEmpty(alternativeSpecName) || !boltPartsSpec.SpecNamesList.Contains(alternativeSpecName))
					{
						specName = BoltPartsSpec.DefaultSpecName;
					}
					else
					{
						specName = alternativeSpecName;
						flangedGroup.SpecName = alternativeSpecName;
					}
				}

				// A null result leaves nominalDiameterData null, which leads to the error messages
				// below.
				var boltPartsSpecData = boltPartsSpec[specName];
				if (boltPartsSpecData != null)
				{
					// find flange standard, looking for each localization if no Reference Flange Std definition is available
					if (string.IsNullOrEmpty(flangedGroup.ReferenceFlangeStd))
					{
						// Without a reference flange standard, every localized standard for each
						// key is tried in order until one yields diameter data; the two breaks
						// stop both loops at the first match.
						foreach (var region in languageKeys)
						{
							foreach (var flangeStdData in boltPartsSpecData.GetLocalizedFlangeStandards(region))
							{
								// On a match this call also rewrites reference joint, flange
								// standard and diameters on the group, so later steps see the
								// matched values.
								nominalDiameterData = GetBoltPartsNominalDiameterData(flangedGroup, flangeStdData, isImperialMetric);
								if (nominalDiameterData != null)
								{
									// Records the localized standard name that produced the match.
									flangedGroup.LocalizedFlangeStd = flangeStdData.FlangeStandardName;
									break;
								}
							}
							if (nominalDiameterData != null)
							{
								break;
							}
						}
					}
					else
					{
						// With a reference flange standard, only that standard is looked up, once
						// per localization key, until one matches.
						foreach (var region in languageKeys)
						{
							var flangeStdData = boltPartsSpecData[referenceFlangeStd, region];
							// The indexer may return null for a key;
							// GetBoltPartsNominalDiameterData returns null for null input, so the
							// loop just moves on.
							nominalDiameterData = GetBoltPartsNominalDiameterData(flangedGroup, flangeStdData, isImperialMetric);
							if (nominalDiameterData != null)
							{
								flangedGroup.LocalizedFlangeStd = flangeStdData.FlangeStandardName;
								break;
							}
						}
					}
				}

				// Reports the failed lookup on the group and in the log; execution still continues
				// to GetBoltSingleParts, which returns false for null data.
				if (nominalDiameterData == null)
				{
					// update flange and joint if there are wafer end connections
					var jointName = string.IsNullOrEmpty(flangedGroup.ReferenceJointName) ? string.Empty : flangedGroup.ReferenceJointName;
					// For a non-flanged joint the name shown in the message is replaced by a joint
					// found from the group's end types; jointName is used only for the messages.
					if (!PlantJointConfigurations.IsFlangedJoint(jointName))
					{
						var connectionManager = myProject.ConnectionManager as ConnectionManager;
						if (connectionManager != null)
						{
							var jointObj = connectionManager.Config.Joints[jointName];

							// get first matching joint data for the end conditions
							var joints = connectionManager.Config.Joints.FindJointsForEndConditions(flangedGroup.FirstEndType, flangedGroup.SecondEndType);
							// Prefers the first found joint whose imperial/metric flag equals that
							// of the reference joint, otherwise takes the first joint found.
							if (joints.Count > 0)
							{
								var jointNameOk = false;
								foreach (P3dJoint j in joints)
								{
									if (jointObj != null && j.IsImperialMetric == jointObj.IsImperialMetric)
									{
										// try to find a joint with same metric/imperial measurement as the first joint
										jointName = j.Name;
										jointNameOk = true;
										break;
									}
								}

								if (!jointNameOk)
								{
									jointName = (joints[0] as P3dJoint).Name;
								}
							}
						}
					}

					// get other nominal diameter and localize them
					var nominalDiameter = flangedGroup.ReferenceNominalDiameter == flangedGroup.FirstNominalDiameter ? flangedGroup.SecondNominalDiameter : flangedGroup.FirstNominalDiameter;
					// Picks the unit of the end that is not the reference end, matching the
					// diameter chosen just above.
					var nominalUnit = flangedGroup.ReferenceNominalUnit == flangedGroup.FirstNominalUnit ? flangedGroup.SecondNominalUnit : flangedGroup.FirstNominalUnit;
					// When both ends fall into the same diameter class the message names one
					// diameter; otherwise the multi-diameter message names both.
					var nominalDiameterClass1 = PlantNominalDiameters.GetNominalDiameterClass(flangedGroup.ReferenceNominalDiameter, flangedGroup.ReferenceNominalUnit);
					var nominalDiameterClass2 = PlantNominalDiameters.GetNominalDiameterClass(nominalDiameter, nominalUnit);
					if (nominalDiameterClass1.Equals(nominalDiameterClass2))
					{
						flangedGroup.AddError(string.Format(
							PlantToolsResources.BoltCalculationData_GetBoltParts_Error1,
							string.IsNullOrEmpty(flangedGroup.ReferenceFlangeStd) ? string.Empty : flangedGroup.ReferenceFlangeStd,
							jointName,
							string.IsNullOrEmpty(flangedGroup.ReferencePressureClass) ? string.Empty : flangedGroup.ReferencePressureClass,
							nominalDiameterClass1.NominalDiameterDisplay,
							specName));

						Log.Warn(string.Format("No matching bolt definitions found for Flange Standard '{0}', Joint '{1}', Pressure Class '{2}' and Nominal Diameter '{3}' inside Pipe Spec '{4}'.",
							string.IsNullOrEmpty(flangedGroup.ReferenceFlangeStd) ? string.Empty : flangedGroup.ReferenceFlangeStd,
							jointName,
							string.IsNullOrEmpty(flangedGroup.ReferencePressureClass) ? string.Empty : flangedGroup.ReferencePressureClass,
							nominalDiameterClass1.NominalDiameterDisplay,
							specName));
					}
					else
					{
						flangedGroup.AddError(string.Format(
							PlantToolsResources.BoltCalculationData_GetBoltParts_Error1_MultiND,
							string.IsNullOrEmpty(flangedGroup.ReferenceFlangeStd) ? string.Empty : flangedGroup.ReferenceFlangeStd,
							jointName,
							string.IsNullOrEmpty(flangedGroup.ReferencePressureClass) ? string.Empty : flangedGroup.ReferencePressureClass,
							nominalDiameterClass1.NominalDiameterDisplay,
							nominalDiameterClass2.NominalDiameterDisplay,
							specName));

						Log.Warn(string.Format("No matching bolt definitions found for Flange Standard '{0}', Joint '{1}', Pressure Class '{2}' and Nominal Diameter '{3}' or '{4}' inside Pipe Spec '{5}'.",
							string.IsNullOrEmpty(flangedGroup.ReferenceFlangeStd) ? string.Empty : flangedGroup.ReferenceFlangeStd,
							jointName,
							string.IsNullOrEmpty(flangedGroup.ReferencePressureClass) ? string.Empty : flangedGroup.ReferencePressureClass,
							nominalDiameterClass1.NominalDiameterDisplay,
							nominalDiameterClass2.NominalDiameterDisplay,
							specName));
					}
				}

				// get single parts
				return GetBoltSingleParts(flangedGroup, nominalDiameterData);
			}

			// Reached only when calculation is disabled or the group is null or empty.
			return false;
		}

		/// <summary>
		/// Appends the suffix of the first end condition that is both wafer and special, e.g. base
		/// "FL" with end condition "W" + delimiter + "X" gives "FL" + delimiter + "X"; an empty
		/// base or no such condition returns the base unchanged.
		/// </summary>
		private string UpdateEndType(ArrayList endConditions, string baseEndType)
		{
			var resultEndType = baseEndType;

			// try to find a matching end condition for wafer-end conditions if any available
			if (!string.IsNullOrEmpty(baseEndType))
			{
				foreach (string endCondition in endConditions)
				{
					if (PlantEndConditionConfigurations.IsWaferEndCondition(endCondition) &&
						PlantEndConditionConfigurations.IsSpecialEndCondition(endCondition))
					{
						// Only the text after the last delimiter is taken as the suffix.
						var endConditionSuffix = endCondition.Split(EndCondition.SpecialDelimiter).Last();
						resultEndType = $"{baseEndType}{EndCondition.SpecialDelimiter}{endConditionSuffix}";
						break;
					}
				}
			}

			return resultEndType;
		}

		/// <summary>
		/// Finds which side of the joint holds the base end type and searches the opposite side's
		/// end conditions; a null joint or an end type on neither side returns the base unchanged.
		/// </summary>
		private string UpdateEndType(P3dJoint joint, string baseEndType)
		{
			// update flange and joint if there are wafer end connections
			if (joint != null)
			{
				if (joint.EndConditions1.Contains(baseEndType))
				{
					return UpdateEndType(joint.EndConditions2, baseEndType);
				}
				else if (joint.EndConditions2.Contains(baseEndType))
				{
					return UpdateEndType(joint.EndConditions1, baseEndType);
				}
			}

			return baseEndType;
		}

		/// <summary>
		/// Walks flange standard, joint, pressure class and diameter candidates and returns the
		/// first matching diameter entry or null; on success it updates the group's reference
		/// values and keeps the previous ones in the Original fields.
		/// </summary>
		public BoltPartsDiameter GetBoltPartsNominalDiameterData(ConnectedPartCollection flangedGroup, BoltPartsFlangeStandard flangeStdData, bool isImperialMetric)
		{
			BoltPartsDiameter nominalDiameterData = null;

			// check settings
			if (flangeStdData != null)
			{
				// Direct match by the group's joint name; when that fails the end types are used
				// as the key.
				var boltPartsJointData = flangeStdData[flangedGroup.ReferenceJointName];  // FindByJointName
				if (boltPartsJointData == null)
				{
					// check if the joint configuration applies wafer-end condition first, this may lead into another joint to process
					if (PlantJointConfigurations.IsFlangedAndWaferJoint(flangedGroup.ReferenceJointName))
					{
						// store the original joint and end conditions if not done before
						var jointObj = PlantJointConfigurations.GetJoint(flangedGroup.ReferenceJointName);

						// update end types if there are wafer-end connections available
						flangedGroup.FirstEndType = UpdateEndType(jointObj, flangedGroup.FirstEndType);
						// Both ends go through the same joint object, so each end type may get the
						// wafer suffix from the opposite side's end conditions.
						flangedGroup.SecondEndType = UpdateEndType(jointObj, flangedGroup.SecondEndType);

						// update joint if the joint name has changed
						if (jointObj.Name != flangedGroup.ReferenceJointName)
						{
							// Keeps the previous joint name before overwriting it; an empty name
							// is stored as null.
							flangedGroup.ReferenceJointNameOriginal = string.IsNullOrEmpty(flangedGroup.ReferenceJointName) ? null : new string(flangedGroup.ReferenceJointName.ToCharArray());
							flangedGroup.ReferenceJointName = jointObj.Name;
						}
					}
					// Lookup by end-type pair, using the end types as updated above for
					// flanged-and-wafer joints.
					boltPartsJointData = flangeStdData[flangedGroup.FirstEndType, flangedGroup.SecondEndType]; // FindByEndTypes
				}

				if (boltPartsJointData != null)
				{
					// Copied even if no pressure or diameter match follows;
					// GetBoltSingleParts_Bolt then picks the longest standard length not above the
					// computed length instead of the shortest not below it.
					flangedGroup.IsLugSet = boltPartsJointData.IsLugSet;  // set for possibly shorter bolt length
					// Null when the joint has no entry for the group's pressure class, which ends
					// the search with null.
					var boltPartsPressureData = boltPartsJointData[flangedGroup.ReferencePressureClass];
					if (boltPartsPressureData != null)
					{
						// try other values as long as there is no match
						// every new check is one solution, search the next after that
						var classes = new List<NominalDiameterClass>();

						// Candidate order: reference diameter class, other end's class, then in
						// imperial-metric projects the alternative-unit classes of both; Contains
						// skips duplicates, so equal classes are tried once.
						var nc1 = PlantNominalDiameters.GetNominalDiameterClass(flangedGroup.ReferenceNominalDiameter, flangedGroup.ReferenceNominalUnit);
						classes.Add(nc1);

						var firstNominalDiameter = flangedGroup.ReferenceNominalDiameter == flangedGroup.FirstNominalDiameter ? flangedGroup.SecondNominalDiameter : flangedGroup.FirstNominalDiameter;
						var firstNominalUnit = flangedGroup.ReferenceNominalUnit == flangedGroup.FirstNominalUnit ? flangedGroup.SecondNominalUnit : flangedGroup.FirstNominalUnit;
						var nc2 = PlantNominalDiameters.GetNominalDiameterClass(firstNominalDiameter, firstNominalUnit);

						if (!classes.Contains(nc2))
						{
							classes.Add(nc2);
						}

						// update ND checks for additional imperial/metric diameters
						if (isImperialMetric)
						{
							var nc1b = PlantNominalDiameters.GetNominalDiameterClass(nc1.AlternativeNominalDiameter, nc1.AlternativeNominalUnit);
							if (!classes.Contains(nc1b))
							{
								classes.Add(nc1b);
							}

							var nc2b = PlantNominalDiameters.GetNominalDiameterClass(nc2.AlternativeNominalDiameter, nc2.AlternativeNominalUnit);
							if (!classes.Contains(nc2b))
							{
								classes.Add(nc2b);
							}
						}

						// get available diameters for the pressure level into an ordered list with proper units
						var check = 0;
						// check counts failed candidates, so a value above zero means the match
						// came from a candidate other than the reference diameter.
						foreach (var nc in classes)
						{
							var nominalDiameter = nc.NominalDiameter;
							var nominalUnit = nc.NominalUnit;
							nominalDiameterData = boltPartsPressureData[nominalDiameter, nominalUnit]; //FindByNominalUnitDiameter
							if (nominalDiameterData != null)
							{
								// compare new flange standard with original
								if (string.IsNullOrEmpty(flangedGroup.ReferenceFlangeStd))
								{
									// Inside this branch the reference standard is empty, so the
									// stored original is null and the matched standard's name
									// becomes the reference.
									flangedGroup.ReferenceFlangeStdOriginal = string.IsNullOrEmpty(flangedGroup.ReferenceFlangeStd) ? null : new string(flangedGroup.ReferenceFlangeStd.ToCharArray());
									flangedGroup.ReferenceFlangeStd = flangeStdData.Name;
								}

								// compare new joint with original
								if (boltPartsJointData.JointName != flangedGroup.ReferenceJointName)  // Joint
								{
									flangedGroup.ReferenceJointNameOriginal = string.IsNullOrEmpty(flangedGroup.ReferenceJointName) ? null : new string(flangedGroup.ReferenceJointName.ToCharArray());
									flangedGroup.ReferenceJointName = boltPartsJointData.JointName;
								}

								// The end that already has the matched diameter is kept and the
								// other end is set to it; e.g. ends 100 and 150 with 100 as
								// reference, a match on 150 at check 1 sets the first end to 150.
								if (check > 0)
								{
									// check if other nominal diameter can be changed
									if (flangedGroup.FirstNominalDiameter == nominalDiameter && flangedGroup.FirstNominalUnit == nominalUnit)
									{
										flangedGroup.SecondNominalDiameter = nominalDiameter;
										flangedGroup.SecondNominalUnit = nominalUnit;
									}
									else
									{
										flangedGroup.FirstNominalDiameter = nominalDiameter;
										flangedGroup.FirstNominalUnit = nominalUnit;
									}
								}

								// compare new nominal diameter with original, stored in first and second ND data
								flangedGroup.ReferenceNominalDiameter = nominalDiameter;
								// The reference diameter and unit now name the entry that matched.
								flangedGroup.ReferenceNominalUnit = nominalUnit;
								break;
							}

							check++;
						}
					}
				}
			}

			// Null when any stage (standard, joint, pressure class or every diameter candidate)
			// had no match.
			return nominalDiameterData;
		}

		/// <summary>
		/// Starts each length at the group's clamping length and returns true only when at least
		/// one part class was collected; all results are written to the group only in that case.
		/// </summary>
		public bool GetBoltSingleParts(ConnectedPartCollection flangedGroup, BoltPartsDiameter nominalDiameterData)
		{
			var result = false;

			// reference nominal diameter have to be updated with project units
			if (nominalDiameterData != null)
			{
				var boltCalcMethodAdd1 = string.Empty;
				var boltCalcMethodAdd2 = string.Empty;
				var weightCalcMethod1 = string.Empty;
				var weightCalcMethod2 = string.Empty;
				var isUserDefinedLength = false;

				// get bolt parts data from bolt part collection, use bolt sets if they are available and not turned off by settings
				var boltPartsCollection = nominalDiameterData.BoltPartsGroup;
				if (boltPartsCollection != null)
				{
					// assemble bolts and calculate total length plus bolt weight (nut, washer, stud lengths)
					var overAllBoltLength1 = flangedGroup.ClampingLength1;
					// Weights stay zero outside bolt-set mode because parts then carry their own
					// weights.
					var overAllBoltWeight1 = 0.0;
					var overAllBoltLength2 = flangedGroup.ClampingLength2;
					var overAllBoltWeight2 = 0.0;
					var boltLengthStandards = Settings.BoltLengthStandards;
					BoltPartsPart boltObjDefinition = null;
					BoltCalculationSettingsLevelOfDetails classDefinitions = null;
					// Stays 1 if no bolt-class part is found, and then bolt group 1 gets the
					// single bolt.
					var boltNumberInSet = 1.0;
					var boltNumberInSet1 = 0.0;
					var boltNumberInSet2 = 0.0;

					// prepare order of bolt parts to assemble, keep order as is set in the bolt parts objects
					var boltPartsForConnectionOrder = new List<string>();
					// Maps class names to part lists; the order list sets the display order of the
					// classes.
					var boltPartsForConnection = new Dictionary<string, List<BoltPartsPart>>();

					// A positive user length stops nut and washer lengths being added to length 1,
					// and GetBoltSingleParts_Bolt then uses it as the length for bolt group 1.
					if (flangedGroup.UserDefinedLength > 0.0)
					{
						isUserDefinedLength = true;
					}

					// make first the complete assembly for nut, washers and the studs
					GetBoltSingleParts_NutAndMore(
						flangedGroup, nominalDiameterData,
						ref boltPartsCollection, ref overAllBoltLength1, ref overAllBoltWeight1, ref overAllBoltLength2, ref overAllBoltWeight2,
						ref boltLengthStandards, ref boltObjDefinition, ref classDefinitions, ref boltPartsForConnectionOrder, ref boltPartsForConnection,
						ref boltCalcMethodAdd1, ref boltCalcMethodAdd2, ref boltNumberInSet, ref boltNumberInSet1, ref boltNumberInSet2,
						ref weightCalcMethod1, ref weightCalcMethod2, isUserDefinedLength);

					// add bolt length (without nut, washer)
					GetBoltSingleParts_Bolt(
						flangedGroup, nominalDiameterData,
						ref boltPartsCollection, ref boltObjDefinition, ref boltNumberInSet1, ref classDefinitions, ref overAllBoltLength1, ref overAllBoltWeight1,
						ref boltPartsForConnectionOrder, ref boltPartsForConnection, ref boltCalcMethodAdd1, ref weightCalcMethod1, true, isUserDefinedLength);

					// A second bolt group is computed only when the split left bolts for it; its
					// length is never user-defined and it builds on overAllBoltLength2.
					if (boltNumberInSet2 > 0.0 && !Settings.UseBoltSet)
					{
						GetBoltSingleParts_Bolt(
							flangedGroup, nominalDiameterData,
							ref boltPartsCollection, ref boltObjDefinition, ref boltNumberInSet2, ref classDefinitions, ref overAllBoltLength2, ref overAllBoltWeight2,
							ref boltPartsForConnectionOrder, ref boltPartsForConnection, ref boltCalcMethodAdd2, ref weightCalcMethod1, false, false);
					}
					else if (boltNumberInSet2 > 0.0 && Settings.UseBoltSet)
					{
						GetBoltSingleParts_Bolt(
							flangedGroup, nominalDiameterData,
							ref boltPartsCollection, ref boltObjDefinition, ref boltNumberInSet2, ref classDefinitions, ref overAllBoltLength2, ref overAllBoltWeight2,
							ref boltPartsForConnectionOrder, ref boltPartsForConnection, ref boltCalcMethodAdd2, ref weightCalcMethod2, false, false);
					}

					// add to result
					if (boltPartsForConnection.Count > 0)
					{
						// Order and parts are set only when something was collected, so a failed
						// lookup leaves earlier group values in place.
						flangedGroup.BoltPartsForConnectionOrder = boltPartsForConnectionOrder;
						flangedGroup.BoltPartsForConnection = boltPartsForConnection;

						flangedGroup.OverallLength1 = overAllBoltLength1;
						flangedGroup.OverallLength2 = overAllBoltLength2;
						// Calc text example: clamping text "100", additions "16 [Nut]+3 [Washer]",
						// giving "100 + (16 [Nut]+3 [Washer]) = 119"; the final value is the
						// summed length, not the chosen standard length.
						if (!isUserDefinedLength && !string.IsNullOrEmpty(boltCalcMethodAdd1))
						{
							flangedGroup.BoltCalcMethod1 = flangedGroup.BoltCalcMethod1 + " + (" + boltCalcMethodAdd1 + ")";
						}
						if (boltNumberInSet2 > 0.0 && !string.IsNullOrEmpty(boltCalcMethodAdd2))
						{
							flangedGroup.BoltCalcMethod2 = flangedGroup.BoltCalcMethod2 + " + (" + boltCalcMethodAdd2 + ")";
						}
						flangedGroup.BoltCalcMethod1 = flangedGroup.BoltCalcMethod1 + $" = {overAllBoltLength1}";
						if (boltNumberInSet2 > 0.0)
						{
							flangedGroup.BoltCalcMethod2 = flangedGroup.BoltCalcMethod2 + $" = {overAllBoltLength2}";
						}
						flangedGroup.WeightCalcMethod1 = weightCalcMethod1;
						flangedGroup.WeightCalcMethod2 = weightCalcMethod2;

						// Total bolts per set and how they were split between the two length
						// groups.
						flangedGroup.BoltNumberInSet = boltNumberInSet;
						flangedGroup.BoltNumberInSet1 = boltNumberInSet1;
						flangedGroup.BoltNumberInSet2 = boltNumberInSet2;

						result = true;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Finds the bolt-class part, splits the bolt count into two groups and adds the standard
		/// length and weight of every non-bolt part (nuts, washers and such) to the running totals
		/// passed in.
		/// </summary>
		public void GetBoltSingleParts_NutAndMore(
			ConnectedPartCollection flangedGroup, BoltPartsDiameter nominalDiameterData,
			ref List<BoltPartsPart> boltPartsCollection, ref double overAllBoltLength1, ref double overAllBoltWeight1, ref double overAllBoltLength2, ref double overAllBoltWeight2,
			ref BoltLengthStandards boltLengthStandards, ref BoltPartsPart boltObjDefinition, ref BoltCalculationSettingsLevelOfDetails classDefinitions,
			ref List<string> boltPartsForConnectionOrder, ref Dictionary<string, List<BoltPartsPart>> boltPartsForConnection,
			ref string boltCalcMethodAdd1, ref string boltCalcMethodAdd2, ref double boltNumberInSet, ref double boltNumberInSet1, ref double boltNumberInSet2,
			ref string weightCalcMethod1, ref string weightCalcMethod2, bool isUserDefinedLength)
		{
			// check if parts are available
			if (nominalDiameterData != null)
			{
				// The first part whose length standard is marked as a bolt class becomes the bolt
				// definition, and its NumberInSet becomes the total bolt count.
				foreach (var singlePartObj in boltPartsCollection)
				{
					if (boltLengthStandards[singlePartObj.PartType].IsBoltClass)
					{
						boltObjDefinition = singlePartObj;
						boltNumberInSet = boltObjDefinition.NumberInSet;
						break;
					}
				}

				// Group 1 gets the rounded percentage of bolts, kept between 1 and the total when
				// there is at least one bolt; e.g. 8 bolts at 30% gives 2.4, rounded to 2, so
				// group 2 gets 6; 0% is raised to 1 and 100% gives 8 and an empty group 2.
				boltNumberInSet1 = Math.Round(flangedGroup.UserDefinedBoltsPercentLengthAdd / 100.0 * boltNumberInSet, MidpointRounding.AwayFromZero);
				if (boltNumberInSet1 < 1 && boltNumberInSet >= 1)
				{
					boltNumberInSet1 = 1;
				}
				else if (boltNumberInSet1 > boltNumberInSet)
				{
					boltNumberInSet1 = boltNumberInSet;
				}

				// Group 2 holds the remainder; zero means no second length is calculated.
				boltNumberInSet2 = boltNumberInSet - boltNumberInSet1;

				if (boltObjDefinition != null)
				{
					// Class names per part type come from the single-parts level; this definition
					// is passed on to the bolt step by ref.
					classDefinitions = Settings.GetLevel(BoltCalculationSettingsLevelOfDetails.LevelType.SingleParts);
					var boltPartClassTypes = classDefinitions.PartClasses;

					foreach (var singleObj in boltPartsCollection)
					{
						if (singleObj != boltObjDefinition)
						{
							// Parts per bolt, e.g. 16 nuts for 8 bolts gives 2, so the nut length
							// is added twice to the bolt length.
							var numberInSetFactor = singleObj.NumberInSet / boltNumberInSet;
							var boltStandardUnits = boltLengthStandards[singleObj.PartType];
							if (boltStandardUnits != null)
							{
								var boltStandard = boltStandardUnits[singleObj.BoltStandard];
								if (boltStandard != null)
								{
									var boltSizeDimensions = boltStandard[singleObj.BoltSize];
									if (boltSizeDimensions != null && boltSizeDimensions.Count > 0)
									{
										// check if unit change is required
										var boltSize = boltSizeDimensions[0];
										// Converts from the length unit of the standard to the
										// project length unit before adding.
										var lengthFactor = Utilities.Utilities.GetLengthConversionFactor(boltStandard.LengtUnit, flangedGroup.ProjectLengthUnit);
										// A fractional factor rounds up in loop count, e.g. 1.5
										// runs the body twice.
										for (var i = 0; i < numberInSetFactor; i++)
										{
											var length = Math.Round(boltSize.StandardLength * lengthFactor, 3);

											// With a user-defined length only length 1 skips the
											// additions; length 2 still gets them when group 2 has
											// bolts.
											if (!isUserDefinedLength)
											{
												overAllBoltLength1 = overAllBoltLength1 + length;
												boltCalcMethodAdd1 = boltCalcMethodAdd1 + (string.IsNullOrEmpty(boltCalcMethodAdd1) ? $"{length}" : $"+{length}") + " [" + singleObj.PartType + "]";
											}

											if (boltNumberInSet2 > 0.0)
											{
												overAllBoltLength2 = overAllBoltLength2 + length;
												boltCalcMethodAdd2 = boltCalcMethodAdd2 + (string.IsNullOrEmpty(boltCalcMethodAdd2) ? $"{length}" : $"+{length}") + " [" + singleObj.PartType + "]";
											}
										}

										// Without bolt sets each part with a class definition
										// becomes its own entry weighted for the whole set, e.g.
										// 0.05 × 8 bolts × 2 per bolt = 0.8.
										var classDefinition = boltPartClassTypes.Find(o => o.PartType == singleObj.PartType);
										var weightFactor = Utilities.Utilities.GetWeightConversionFactor(boltStandard.WeightUnit, flangedGroup.ProjectWeightUnit);
										var weightSingle = boltSize.Weight * weightFactor;
										if (classDefinition != null && !Settings.UseBoltSet)
										{
											var className = classDefinition.ClassName;
											weightCalcMethod1 = weightCalcMethod1 + (!string.IsNullOrEmpty(weightCalcMethod1) ? ", " : string.Empty) + $"({weightSingle}*{boltNumberInSet}*{numberInSetFactor}={Math.Round(weightSingle * boltNumberInSet * numberInSetFactor, 5)} [{singleObj.PartType}])";

											if (!boltPartsForConnectionOrder.Contains(className))
											{
												boltPartsForConnectionOrder.Add(className);
											}

											// Clones the catalog part so setting length, weight
											// and count does not change the catalog object.
											var boltPart = singleObj?.Clone();
											boltPart.Length = Math.Round(boltSize.StandardLength * lengthFactor, 3);
											boltPart.LengthUnit = flangedGroup.ProjectLengthUnit;
											boltPart.Weight = Math.Round(weightSingle * boltNumberInSet * numberInSetFactor, 5);
											boltPart.WeightUnit = flangedGroup.ProjectWeightUnit;
											boltPart.NumberInSet = (int)(boltNumberInSet * numberInSetFactor);
											// Assigning replaces any earlier list for the class,
											// so when several parts share a class the last one is
											// kept.
											boltPartsForConnection[className] = new List<BoltPartsPart>() { boltPart };
										}
										else if (Settings.UseBoltSet)
										{
											overAllBoltWeight1 = overAllBoltWeight1 + weightSingle * boltNumberInSet1 * numberInSetFactor;
											// Weight of this part for bolt group 1 only, using
											// that group's bolt count.
											weightCalcMethod1 = weightCalcMethod1 + (Settings.UseBoltSet ? (!string.IsNullOrEmpty(weightCalcMethod1) ? "+" : string.Empty) + $"({weightSingle}*{boltNumberInSet1}*{numberInSetFactor} [{singleObj.PartType}])" : string.Empty);

											if (boltNumberInSet2 > 0.0)
											{
												overAllBoltWeight2 = overAllBoltWeight2 + weightSingle * boltNumberInSet2 * numberInSetFactor;
												weightCalcMethod2 = weightCalcMethod2 + (!string.IsNullOrEmpty(weightCalcMethod2) ? "+" : string.Empty) + $"({weightSingle}*{boltNumberInSet2}*{numberInSetFactor} [{singleObj.PartType}])";
											}
										}
									}
									else
									{
										// size not via Length standards data found
										flangedGroup.AddError(string.Format(
											PlantToolsResources.BoltCalculationData_GetBoltParts_Error4,
											singleObj.PartType,
											singleObj.BoltStandard,
											singleObj.BoltSize));

										// Reports a part whose size is missing in its length
										// standard; the loop continues with the other parts.
										Log.Warn(string.Format("No matching length definitions found for Size '{2}' inside Bolt Type '{0}' and Bolt Standard '{1}'.",
											singleObj.PartType,
											singleObj.BoltStandard,
											singleObj.BoltSize));
									}
								}
								else
								{
									// standard not via Length standards data found
									flangedGroup.AddError(string.Format(
										PlantToolsResources.BoltCalculationData_GetBoltParts_Error3,
										singleObj.PartType,
										singleObj.BoltStandard));

									// The standard named by the part is missing under its part
									// type.
									Log.Warn(string.Format("No matching length definitions found for Bolt Standard '{1}' inside Bolt Type '{0}'",
										singleObj.PartType,
										singleObj.BoltStandard));
								}
							}
							else
							{
								// type not via Length standards data found
								flangedGroup.AddError(string.Format(
									PlantToolsResources.BoltCalculationData_GetBoltParts_Error2,
									singleObj.PartType));

								// No length standards exist for this part type.
								Log.Warn(string.Format("No matching length definitions found for Bolt Type '{0}'",
									singleObj.PartType));
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Chooses a standard bolt length for one bolt group from the running length, adds the bolt
		/// weight and stores a cloned bolt part under its class; it is called once per bolt group.
		/// </summary>
		public void GetBoltSingleParts_Bolt(
			ConnectedPartCollection flangedGroup, BoltPartsDiameter nominalDiameterData,
			ref List<BoltPartsPart> boltPartsCollection, ref BoltPartsPart boltObjDefinition, ref double boltNumberInSet, ref BoltCalculationSettingsLevelOfDetails classDefinitions,
			ref double overAllBoltLength, ref double overAllBoltWeight,
			ref List<string> boltPartsForConnectionOrder, ref Dictionary<string, List<BoltPartsPart>> boltPartsForConnection,
			ref string boltCalcMethodAdd, ref string weightCalcMethod, bool isAddLengthBolt, bool isUserDefinedLength)
		{
			// check if parts are available
			if (nominalDiameterData != null)
			{
				// Unlike the nut step, the length standards are read from Settings here rather
				// than passed in.
				var boltLengthStandards = Settings.BoltLengthStandards;

				// user defined length required
				if (isUserDefinedLength)
				{
					// The user length replaces the computed length entirely before the standard
					// length is chosen.
					overAllBoltLength = flangedGroup.UserDefinedLength;
				}

				// get special part
				if (Settings.UseBoltSet)
				{
					// In bolt-set mode the first bolt set entry becomes the definition; because
					// these are ref parameters the caller's collection and definitions change as
					// well.
					boltPartsCollection = nominalDiameterData.BoltSet;
					boltObjDefinition = boltPartsCollection[0];
					classDefinitions = Settings.GetLevel(BoltCalculationSettingsLevelOfDetails.LevelType.BoltSet);
				}

				// Returns after a log warning only, without adding an error to the group, when no
				// bolt-class part or class definition is available.
				if (boltObjDefinition == null || classDefinitions == null)
				{
					Log.Warn("No bolt part definition found for the bolt length calculation.");
					return;
				}

				var boltPartClassTypes = classDefinitions.PartClasses;
				// Bolt sets are looked up in the length standards under the "Bolt" part type.
				var boltPartType = boltObjDefinition.PartType == "BoltSet" ? "Bolt" : boltObjDefinition.PartType;
				var boltStandardUnits = boltLengthStandards[boltPartType];
				if (boltStandardUnits != null)
				{
					var boltStandard = boltStandardUnits[boltObjDefinition.BoltStandard];
					if (boltStandard != null)
					{
						var boltSizeDimensions = boltStandard[boltObjDefinition.BoltSize];
						// Keyed by converted length, so two sizes that round to the same length
						// keep only the later one.
						var boltSizeList = new Dictionary<double, BoltLengthStandardsSize>();
						if (boltSizeDimensions != null && boltSizeDimensions.Count > 0)
						{
							// get conversion factor for the length
							var boltLengthStandardsLengthUnitFactor = Utilities.Utilities.GetLengthConversionFactor(boltStandard.LengtUnit, flangedGroup.ProjectLengthUnit);

							var lengthValues = new List<double>();
							foreach (var boltSize in boltSizeDimensions)
							{
								// convert lenght unit to project unit
								var convertedLength = Math.Round(boltSize.StandardLength * boltLengthStandardsLengthUnitFactor, 3);
								lengthValues.Add(convertedLength);
								boltSizeList[convertedLength] = boltSize;
							}
							lengthValues.Sort();

							// Allow to downgrade the bolt length in case of lug sets
							var lengthSelection = 0.0;
							// Example with lengths 100, 110, 120 and a computed 112: lug sets take
							// 110, other joints take 120.
							if (flangedGroup.IsLugSet)
							{
								var checkLength = overAllBoltLength;
								lengthSelection = lengthValues.OrderByDescending(o => o).FirstOrDefault(o => o <= checkLength);
							}
							else
							{
								var checkLength = overAllBoltLength;
								lengthSelection = lengthValues.OrderBy(o => o).FirstOrDefault(o => o >= checkLength);
							}

							// FirstOrDefault gives 0.0 when no candidate qualifies; the message
							// converts the computed length back into the unit of the standard.
							if (lengthSelection == 0.0)
							{
								// Provide a more meaningful error message when no appropriate options available for the calculated bolt length
								var lengthFactor = Utilities.Utilities.GetLengthConversionFactor(flangedGroup.ProjectLengthUnit, boltStandard.LengtUnit);
								flangedGroup.AddError(string.Format(PlantToolsResources.BoltCalculationData_GetBoltParts_Error5,
									boltObjDefinition.PartType,
									boltObjDefinition.BoltStandard,
									boltObjDefinition.BoltSize,
									overAllBoltLength * lengthFactor,
									boltStandard.LengtUnit,
									flangedGroup.IsLugSet ? PlantToolsResources.BoltCalculationData_GetBoltParts_Error5_shorter : PlantToolsResources.BoltCalculationData_GetBoltParts_Error5_larger));

								Log.Warn(string.Format("No matching or {5} length definition found for Size '{2}' and Clamping Length '{3} {4}' inside Bolt Type '{0}' and Bolt Standard '{1}'",
									boltObjDefinition.PartType,
									boltObjDefinition.BoltStandard,
									boltObjDefinition.BoltSize,
									overAllBoltLength * lengthFactor,
									boltStandard.LengtUnit,
									flangedGroup.IsLugSet ? PlantToolsResources.BoltCalculationData_GetBoltParts_Error5_shorter : PlantToolsResources.BoltCalculationData_GetBoltParts_Error5_larger));
								// No part is stored for this bolt group, so the connection may
								// still contain the other groups' entries.
								return;
							}

							var boltToUse = boltSizeList[lengthSelection];

							// update length and weight
							var boltObjDefPartType = boltObjDefinition.PartType;
							// When the part type has no class definition, nothing is stored and no
							// error is reported.
							var boltPartClassTypesList = boltPartClassTypes.Find(o => o.PartType == boltObjDefPartType);
							if (boltPartClassTypesList != null)
							{
								var className = boltPartClassTypesList.ClassName;

								var weightFactor = Utilities.Utilities.GetWeightConversionFactor(boltStandard.WeightUnit, flangedGroup.ProjectWeightUnit);
								var weightSingle = boltToUse.Weight * weightFactor;
								// Weight for this bolt group only, e.g. 0.2 per bolt × 6 bolts =
								// 1.2.
								var weight = weightSingle * boltNumberInSet;

								if (!Settings.UseBoltSet)
								{
									weightCalcMethod = weightCalcMethod + (!string.IsNullOrEmpty(weightCalcMethod) ? ", " : string.Empty) + $"({weightSingle}*{boltNumberInSet}={Math.Round(weight, 5)} [{boltToUse.PartType}])";
								}
								else
								{
									// In bolt-set mode the bolt weight joins the nut and washer
									// weights summed earlier, and the stored part carries that
									// total.
									overAllBoltWeight = overAllBoltWeight + weight;
									weightCalcMethod = weightCalcMethod + (Settings.UseBoltSet ? (!string.IsNullOrEmpty(weightCalcMethod) ? "+" : string.Empty) + $"({weightSingle}*{boltNumberInSet} [{boltToUse.PartType}])" : string.Empty);
								}

								// use bolt insert, even when appending other bolt classes
								if (!boltPartsForConnectionOrder.Contains(className))
								{
									// Inserted at the front so the bolt class comes before the nut
									// and washer classes added earlier.
									boltPartsForConnectionOrder.Insert(0, className);
								}

								// prepare bolt part
								var boltPart = boltObjDefinition?.Clone();
								// The stored length is the chosen standard length, while the
								// group's overall length keeps the computed value.
								boltPart.Length = lengthSelection;
								boltPart.LengthUnit = flangedGroup.ProjectLengthUnit;
								boltPart.Weight = Math.Round(Settings.UseBoltSet ? overAllBoltWeight : weight, 5);
								if (Settings.UseBoltSet)
								{
									// Ends the bolt-set weight text with the total, e.g.
									// "(0.05*6*2 [Nut])+(0.2*6 [Bolt]) = 1.8".
									weightCalcMethod = weightCalcMethod + (!string.IsNullOrEmpty(weightCalcMethod) ? " = " : string.Empty) + $"{boltPart.Weight}";
								}
								boltPart.WeightUnit = flangedGroup.ProjectWeightUnit;
								boltPart.NumberInSet = (int)boltNumberInSet;

								// Entries are appended, so a split set gives two bolt parts of
								// different lengths under one class.
								if (!boltPartsForConnection.ContainsKey(className))
								{
									boltPartsForConnection[className] = new List<BoltPartsPart>();
								}
								boltPartsForConnection[className].Add(boltPart);
							}
						}
						else
						{
							// size not via Length standards data found
							flangedGroup.AddError(string.Format(
								PlantToolsResources.BoltCalculationData_GetBoltParts_Error4,
								boltObjDefinition.PartType,
								boltObjDefinition.BoltStandard,
								boltObjDefinition.BoltSize));

							// Reports a bolt size that is missing in its length standard.
							Log.Warn(string.Format("No matching length definitions found for Size '{2}' inside Bolt Type '{0}' and Bolt Standard '{1}'.",
								boltObjDefinition.PartType,
								boltObjDefinition.BoltStandard,
								boltObjDefinition.BoltSize));
						}
					}
					else
					{
						// standard not via Length standards data found
						flangedGroup.AddError(string.Format(
							PlantToolsResources.BoltCalculationData_GetBoltParts_Error3,
							boltObjDefinition.PartType,
							boltObjDefinition.BoltStandard));

						// The standard named by the bolt definition is missing under the bolt's
						// part type.
						Log.Warn(string.Format("No matching length definitions found for Bolt Standard '{1}' inside Bolt Type '{0}'.",
							boltObjDefinition.PartType,
							boltObjDefinition.BoltStandard));
					}
				}
				else
				{
					// type not via Length standards data found
					flangedGroup.AddError(string.Format(
						PlantToolsResources.BoltCalculationData_GetBoltParts_Error2,
						boltObjDefinition.PartType));

					// No length standards exist for the bolt's part type.
					Log.Warn(string.Format("No matching length definitions found for Bolt Type '{0}'.",
						boltObjDefinition.PartType));
				}
			}
		}

		#endregion

		#region DATABASE

		// reset the database data handler to rebuild it if Bolt Calculation settings are updated
		public void ResetDatabase()
		{
			// Drops all cached handlers; the next GetDataHandler call builds new dictionaries and
			// handlers.
			_dataHandlers = null;
		}

		// get existing bolt catalog otherwise create a new one (connect/disconnect automatically)
		public DataHandler.DataHandler GetDataHandler(string path, DatabaseType databaseType)
		{
			DataHandler.DataHandler dataHandler = null;

			// Created lazily here so ResetDatabase only needs to null the field.
			if (_dataHandlers == null)
			{
				// prepare each data handler only once
				_dataHandlers = new Dictionary<DatabaseType, Dictionary<string, DataHandler.DataHandler>>();
			}

			// in-memory file type to handler instance dictionary
			Dictionary<string, DataHandler.DataHandler> dataHandlers = null;
			if (_dataHandlers.ContainsKey(databaseType))
			{
				dataHandlers = _dataHandlers[databaseType];
			}
			else
			{
				_dataHandlers[databaseType] = dataHandlers = new Dictionary<string, DataHandler.DataHandler>();
			}

			// A null entry, left by ResetDataHandler, counts as missing, so a new handler is
			// created.
			if (dataHandlers.ContainsKey(path))
			{
				dataHandler = dataHandlers[path];
			}

			if (dataHandler == null)
			{
				// None and Excel fall to the default case and throw.
				switch (databaseType)
				{
					case DatabaseType.SQLite:
						dataHandler = new DataHandlerSQLite(path);
						break;
					case DatabaseType.OleDB:
						dataHandler = new DataHandlerOleDB(path);
						break;
					case DatabaseType.PlantCatalog:
						dataHandler = new DataHandlerPlantCatalog(path);
						break;
					case DatabaseType.PlantDataCache:
						dataHandler = new DataHandlerPlantDataCache(path);
						break;
					default:
						throw new NotImplementedException(string.Format("BoltCalculationData.GetDataHandler\nInvalid DatabaseType: <{0}>", databaseType));
				}

				// Stored so later calls for the same type and path reuse this instance.
				dataHandlers[path] = dataHandler;
			}

			return dataHandler;
		}

		// replace current data handler instance (connected or not) with a new one (not connected) since used in validate functions where we don't want to work on data caches
		// don't forget to dispose the data handler afterwards if it's a new one
		public DataHandler.DataHandler ResetDataHandler(string path, DatabaseType databaseType)
		{
			// Nulls the cached entry so GetDataHandler creates and caches a fresh handler in its
			// place.
			if (_dataHandlers != null)
			{
				// in-memory file type to handler instance dictionary
				Dictionary<string, DataHandler.DataHandler> dataHandlers = null;
				if (_dataHandlers.ContainsKey(databaseType))
				{
					dataHandlers = _dataHandlers[databaseType];
				}
				else
				{
					_dataHandlers[databaseType] = dataHandlers = new Dictionary<string, DataHandler.DataHandler>();
				}

				if (dataHandlers.ContainsKey(path))
				{
					dataHandlers[path] = null;
				}
			}

			// Also works when nothing was cached yet, since GetDataHandler creates the caches.
			return GetDataHandler(path, databaseType);
		}

		// ensure indexes on the "Parent" column of the bolt catalog tables that are queried by parent row
		// Returns true if all indexes are in place (or were created); false if any creation failed.
		public bool EnsureBoltCatalogIndexes()
		{
			// The &= keeps false once any table fails, while indexing is still tried on every
			// remaining table.
			var allOk = true;
			try
			{
				// Uses the catalog path and type from Settings, which may trigger a settings load.
				var dataHandler = GetDataHandler(Settings.BoltCatalogInternal, Settings.BoltCatalogDbType);
				if (dataHandler == null)
				{
					return false;
				}

				foreach (var table in _parentIndexedBoltCatalogTables)
				{
					allOk &= dataHandler.EnsureIndex(table, "Parent");
				}
			}
			catch (Exception ex)
			{
				// Any exception while getting the handler or creating an index gives false after
				// logging the exception.
				Log.Warn("BoltCalculationData.EnsureBoltCatalogIndexes failed: " + ex.Message, ex);
				allOk = false;
			}

			return allOk;
		}

		#endregion

		#region UTILS

		public void ResetUtils()
		{
			// The next display-name lookup reloads the project and tables.
			_project = null;
			_engineeringItemsTable = null;
			_boltSetTable = null;
		}

		/// <summary>
		/// Tries, in order, the system catalog string table and column display attribute for
		/// EngineeringItems, then the same for BoltSet, then the "DT_Column_" resource for the
		/// original name, then the name itself.
		/// </summary>
		public string GetBoltPropertyDisplayName(string propertyName)
		{
			// bolt object names (same as in PCE) with renaming
			var propertyNameAdjust = propertyName;
			var displayName = propertyName;
			// Renames only for catalog lookups, e.g. "PartType" is looked up as "PartCategory",
			// while the resource key keeps "PartType".
			switch (propertyName)
			{
				case "FlangeStandard":
					propertyNameAdjust = "FlangeStd";
					break;
				case "PartType":
					propertyNameAdjust = "PartCategory";
					break;
				case "BoltCompatibleStd":
					propertyNameAdjust = "BoltCompatibleStd";  // same name as in PCE
					break;
			}

			// get project PnPTable names and localized names
			if (_project == null)
			{
				// Cached, so a project change needs ResetUtils (called from Reset) to pick up the
				// new one.
				_project = PlantApplication.CurrentProject.ProjectParts["Piping"];
			}

			var appStringTableReader = _project.OwnerPlantProject.GetStringTableReader();

			// Engineering Items
			try
			{
				// FindLocalizedString writes the name through ref; on false the column attribute
				// is read instead.
				if (!appStringTableReader.FindLocalizedString(AppStringTableReader.StringTableType.SystemCatalog, "EngineeringItems", propertyNameAdjust, ref displayName))
				{
					if (_engineeringItemsTable == null)  // prevent multiple load actions (Dispose not required, since cached on the project level)
					{
						_engineeringItemsTable = _project.DataLinksManager.GetPnPDatabase().Tables["EngineeringItems"];
					}
					displayName = _engineeringItemsTable.GetColumnAttribute(propertyNameAdjust, PnPDatabase.DisplayNameAttribute);
				}
			}
			catch (Exception)
			{
				// Any failure clears the name so the next source is tried.
				displayName = null;
			}

			// BoltSet
			if (string.IsNullOrEmpty(displayName))
			{
				try
				{
					// Reached when the first source gave nothing or failed; displayName may be
					// null here and is filled through ref.
					if (!appStringTableReader.FindLocalizedString(AppStringTableReader.StringTableType.SystemCatalog, "BoltSet", propertyNameAdjust, ref displayName))
					{
						if (_boltSetTable == null)  // prevent multiple load actions (Dispose not required, since cached on the project level)
						{
							_boltSetTable = _project.DataLinksManager.GetPnPDatabase().Tables["BoltSet"];
						}
						displayName = _boltSetTable.GetColumnAttribute(propertyNameAdjust, PnPDatabase.DisplayNameAttribute);
					}
				}
				catch (Exception)
				{
					displayName = null;
				}
			}

			// use tool resources
			if (string.IsNullOrEmpty(displayName))
			{
				// Resource lookup uses the unrenamed property name and the current tool culture.
				displayName = PlantToolsResources.ResourceManager.GetString(string.Format("DT_Column_{0}", propertyName), PlantToolsResources.Culture);
			}

			// use original name
			if (string.IsNullOrEmpty(displayName))
			{
				// The property name itself is the last fallback, so the result is not empty for a
				// non-empty input.
				displayName = propertyName;
			}

			return displayName;
		}

		#endregion

		#region Construction

		/// <summary>
		/// Removing before adding keeps this instance from being registered twice for the same
		/// event.
		/// </summary>
		public BoltCalculationData()
		{
			// add project events
			PlantApplication.CurrentProjectOpenedEvent -= OnPlantApplication_CurrentProjectOpenedEvent;
			PlantApplication.CurrentProjectOpenedEvent += OnPlantApplication_CurrentProjectOpenedEvent;
			PlantApplication.CurrentProjectClosedEvent -= OnPlantApplication_CurrentProjectClosedEvent;
			PlantApplication.CurrentProjectClosedEvent += OnPlantApplication_CurrentProjectClosedEvent;

			// Starts from the same empty state that a project open or close produces.
			Reset();
		}

		public void Initialize()
		{
			Reset();
		}

		/// <summary>
		/// Clears cached settings, catalog handlers and project tables; nothing is reloaded until
		/// Settings or a handler is next requested.
		/// </summary>
		public void Reset()
		{
			// reload on plant start, could have been modified
			_settings = null;
			// The static file name is cleared so the next Load uses the file name that Load picks
			// for null.
			BoltCalculationSettings.FileName = null;

			// reset database connection and its data
			ResetDatabase();
			// Listeners are told to reset before the new settings are loaded.
			FireResetSyncTablesAndJointsEvent();

			// delete old data from variables
			ResetBoltParts();

			// reset utils
			ResetUtils();
		}

		private void OnPlantApplication_CurrentProjectOpenedEvent()
		{
			Initialize();
		}

		private void OnPlantApplication_CurrentProjectClosedEvent()
		{
			Reset();
		}

		#endregion

		#region Methods and Functions

		/// <summary>
		/// Lazy access: the first read after Reset calls Refresh, which also raises
		/// SyncTablesAndJointsEvent.
		/// </summary>
		public BoltCalculationSettings Settings
		{
			get
			{
				if (_settings == null)
				{
					Refresh(false);
				}

				return _settings;
			}
		}

		public void Refresh(bool forceRefresh = false)
		{
			var fileName = BoltCalculationSettings.FileName;
			// Settings are loaded through the shared singleton using the static file name.
			_settings = BoltCalculationSettings.Instance.Load(fileName);
			// Stores the flag on the loaded settings for later readers to see.
			_settings.ForceRefresh = forceRefresh;

			// Raised on every refresh, forced or not, after _settings is set, so handlers reading
			// Settings do not reload again.
			FireSyncTablesAndJointsEvent();
		}

		public static void FireSyncTablesAndJointsEvent()
		{
			// Null-conditional invoke does nothing when no handler is subscribed.
			SyncTablesAndJointsEvent?.Invoke(BoltCalculationSettings.Instance, EventArgs.Empty);
		}

		public static void FireResetSyncTablesAndJointsEvent()
		{
			// Same sender convention as the sync event: the settings singleton.
			ResetSyncTablesAndJointsEvent?.Invoke(BoltCalculationSettings.Instance, EventArgs.Empty);
		}

		#endregion
	}
}
