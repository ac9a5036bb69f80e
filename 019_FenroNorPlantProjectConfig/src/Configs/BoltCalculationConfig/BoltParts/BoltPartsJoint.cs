using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.PlantProjectConfig.DataHandler;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltParts
{
	/// <summary>
	/// Implements bolt part joint.
	/// </summary>
	public class BoltPartsJoint : BoltPartsBase
	{
		#region Fields
		private readonly BoltPartsFlangeStandard _parent;
		private string _endCondition1;
		private string _endCondition2;
		private string _flangeStandard;
		private bool _isLugSet;
		private bool _isDeleted;
		private bool _isFreshAdded;
		private bool _isNew;
		private BoltPartsJoint _saveCopy;

		private string _jointErrorText = null;
		private DataTable _pressureClassesDataTable;
		private List<BoltPartsPressure> _pressureClassesList;
		private List<BoltPartsPressure> _pressureClassesListSave;
		#endregion

		#region Con-/Destructor
		/// <summary>
		/// The parent must not be null: its name is read here to seed FlangeStandard, so a joint
		/// always starts with its parent's standard name.
		/// </summary>
		public BoltPartsJoint(BoltPartsFlangeStandard parent, string name, string endCondition1, string endCondition2, bool isLugSet, Guid guid = new(), bool isDeleted = false) : base(BoltPartsClassType.Joint, parent, name, guid)
		{
			_parent = parent;
			_flangeStandard = parent.Name;
			// Each of these setters calls SetTooltip, which only builds a tooltip once both end
			// conditions are non-empty, so the tooltip appears after the second end condition is
			// set.
			JointName = name;
			EndCondition1 = endCondition1;
			EndCondition2 = endCondition2;
			IsLugSet = isLugSet;
			_isDeleted = isDeleted;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Data object of the parent flange standard.
		/// </summary>
		public BoltPartsFlangeStandard Parent => _parent;

		/// <summary>
		/// Data handler of the database.
		/// </summary>
		public new DataHandler.DataHandler DataHandler => Parent.DataHandler;

		/// <summary>
		/// The name of the joint.
		/// </summary>
		public override string GetDisplayName()
		{
			return JointName;
		}

		/// <summary>
		/// Is a flange standard name.
		/// </summary>
		public string FlangeStandard
		{
			get => _flangeStandard;
			set => _flangeStandard = value;
		}

		/// <summary>
		/// Is the end condition 1 of the bolt joint (e.g. Raised Face - RF).
		/// </summary>
		public string EndCondition1
		{
			get => _endCondition1;
			set
			{
				_endCondition1 = value;
				SetTooltip();
			}
		}

		/// <summary>
		/// Splits the stored end condition on JointListDivider, so "RF,FF" yields two entries; a
		/// null end condition throws here rather than returning an empty list.
		/// </summary>
		public List<string> EndConditions1
		{
			get
			{
				return _endCondition1.Split(JointListDivider).ToList();
			}
		}

		public List<string> EndConditions2
		{
			get
			{
				return _endCondition2.Split(JointListDivider).ToList();
			}
		}

		/// <summary>
		/// Is the end condition 2 of the bolt joint (e.g. Raised Face - RF).
		/// </summary>
		public string EndCondition2
		{
			get => _endCondition2;
			set
			{
				_endCondition2 = value;
				SetTooltip();
			}
		}

		/// <summary>
		/// Is the name of the bolt joint.
		/// </summary>
		public string JointName
		{
			get => Name;
			set
			{
				Name = value;
				SetTooltip();
			}
		}

		/// <summary>
		/// Is a flag, which indicates that the bol joint is a lug type.
		/// </summary>
		public bool IsLugSet
		{
			get => _isLugSet;
			set => _isLugSet = value;
		}

		/// <summary>
		/// Sets the tooltip of the gui element.
		/// </summary>
		private void SetTooltip()
		{
			// The tooltip is left unchanged while either end condition is null or empty, so it can
			// show stale values after one is cleared.
			if (!string.IsNullOrEmpty(_endCondition1) && !string.IsNullOrEmpty(_endCondition2))
			{
				ToolTip = string.Format(
					"{0}: {1}\n{2}/{3}",
					SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("JointName"),
					JointName,
					EndCondition1,
					EndCondition2);
			}
		}
		#endregion

		#region Static Fields
		/// <summary>
		/// Defines the divider within the end conditions list properties.
		/// </summary>
		public static char JointListDivider = ',';

		/// <summary>
		/// The attribute is static to minimize memory usage.
		/// </summary>
		private static DataTable _jointsTable = null;
		#endregion

		#region Interface Implementations: IDeletable
		/// <summary>
		/// Gets a value, which indicates that the part is deleted or not.
		/// </summary>
		/// <returns>Returns true, if the part is deleted, otherwise false.</returns>
		public override bool GetIsDeleted()
		{
			return _isDeleted;
		}

		/// <summary>
		/// Sets the flag, which indicats the part is deleted or not.
		/// </summary>
		/// <param name="isDeleted">Is the flag, which indicates the part is deleted.</param>
		/// <param name="forAllChildren">Indicates, that a flag change should be applied to all dependents of this instance.</param>
		public override void SetIsDeleted(bool isDeleted, bool forAllChildren = true)
		{
			// Undeleting a joint also undeletes its parent, without touching the parent's other
			// children, so a restored joint never sits under a deleted flange standard.
			_isDeleted = isDeleted;
			if (!_isDeleted)
				_parent.SetIsDeleted(isDeleted, false);

			if (forAllChildren)
			{
				// Uses the raw list so that marking a deletion never triggers loading the pressure
				// classes from the database.
				if (PressureClassesList != null)
				{
					foreach (BoltPartsPressure pressureClass in PressureClassesList)
						pressureClass.IsDeleted = isDeleted;
				}
			}
		}
		#endregion

		#region Interface Implementations: IFreshAddable
		/// <summary>
		/// Gets a value, which indicates that the part is fresh added or not.
		/// </summary>
		/// <returns>Returns true, if the part is fresh added otherwise false.</returns>
		public override bool GetIsFreshAdded()
		{
			return _isFreshAdded;
		}

		/// <summary>
		/// Sets the flag, which indicates that the part was fresh added to the project catalog data object or not.
		/// </summary>
		/// <param name="isFreshAdded">Is a flag, which indicates the part which was fresh added to the catalog or not.</param>
		public override void SetIsFreshAdded(bool isFreshAdded)
		{
			_isFreshAdded = isFreshAdded;
		}
		#endregion

		#region Interface Implementations: INewable
		/// <summary>
		/// Gets a value, which indicates that the part is new created and do not contains in the project database or not.
		/// </summary>
		/// <returns>Returns true, if the part is new created and do not contains in the project database, otherwise false.</returns>
		public override bool GetIsNew()
		{
			return _isNew;
		}

		/// <summary>
		/// Sets a value, which indicates that the part is new created and do not contains in the project database or not.
		/// </summary>
		/// <param name="isNew">Is a flag, which indicates the part is new created and do not contains in the project database.</param>
		public override void SetIsNew(bool isNew)
		{
			_isNew = isNew;
		}
		#endregion

		#region Interface Implementations: IDeletable
		/// <summary>
		/// Gets a value, which indicates that the part incudes a deleted child or not.
		/// </summary>
		/// <returns>Returns true, if the part includes a deleted child, otherwise false.</returns>
		public override bool GetHasDeleted()
		{
			List<BoltPartsPressure> deletedParts;

			// A deleted joint reports itself; otherwise it reports whether any loaded pressure
			// class has a deleted child.
			if (!IsDeleted && PressureClassesList != null)
			{
				deletedParts = new List<BoltPartsPressure>(PressureClassesList.Where(o => o.HasDeleted));
				return deletedParts.Count > 0;
			}
			return IsDeleted;
		}
		#endregion

		#region Interface Implementations: IChanges
		/// <summary>
		/// Gets a value, which indicates that the instance has changes.
		/// </summary>
		public bool IsChanged
		{
			get
			{
				// True only when exactly one of IsNew and IsDeleted is set; a joint that is both
				// new and deleted counts as unchanged, since there is nothing to write.
				bool changed = (!IsNew || !IsDeleted) && (IsNew || IsDeleted);

				// Falls back to field comparison against the save copy, using the overloaded !=
				// operator, which calls Compare.
				if (!changed)
					if (SaveCopy != null)
						changed = this != SaveCopy;
				return changed;
			}
		}

		/// <summary>
		/// Indicates that the instance has any changes.
		/// </summary>
		public bool HasChanges
		{
			get
			{
				List<BoltPartsPressure> changedParts;
				bool changed = IsChanged;

				if (!changed)
				{
					if (PressureClassesList != null)
					{
						changedParts = new List<BoltPartsPressure>(PressureClassesList.Where(o => o.HasChanges));
						changed = changedParts.Count > 0;
					}
				}
				return changed;
			}
		}
		#endregion

		#region Errors
		public string JointErrorText
		{
			get => _jointErrorText;
			set => _jointErrorText = value;
		}

		public bool JointHasError
		{
			get => !string.IsNullOrEmpty(JointErrorText);
		}

		/// <summary>
		/// Checks wether a error of the joint or of any pressure class exists.
		/// </summary>
		public bool HasErrors
		{
			get
			{
				bool hasError = JointHasError;
				if (!hasError && PressureClassesList != null)
				{
					// Errors on deleted pressure classes are ignored, because those classes will
					// not be saved.
					List<BoltPartsPressure> errorPressureClasses = new(PressureClassesList.Where(o => o.HasErrors && !o.IsDeleted));
					hasError = errorPressureClasses.Count > 0;
				}
				return hasError;
			}
		}

		/// <summary>
		/// Checks wether the joint and its pressure classes are free of errors.
		/// </summary>
		public bool IsValid()
		{
			return !(this.HasErrors);
		}
		#endregion

		#region Interface Implementations: IHasChildren
		public bool HasChildren
		{
			get 
			{
				// Reports true before the children are loaded so a tree view can offer expansion
				// without querying the database.
				if (!HasChildsLoaded)
					return true;

				return PressureClassesList != null && PressureClassesList.Count > 0;
			}
		}
		#endregion

		#region Basic Function Overrides
		/// <summary>
		/// Checks wether the bolt joint contains the given pressure class definition.
		/// </summary>
		/// <param name="definition">Is the definition to check.</param>
		/// <returns>Returns true, if the bolt joint contains the given pressure class.</returns>
		public override bool ContainsDefinition(BoltPartsBase definition)
		{
			bool found = false;
			BoltPartsPressure pressureClass = definition as BoltPartsPressure;

			if (pressureClass != null)
			{
				// Reading PressureClasses may load children from the database; matching is by
				// pressure value only, not by Guid.
				List<BoltPartsPressure> definitions = PressureClasses.Where(o => o.Pressure == pressureClass.Pressure).ToList();
				found = definitions.Count > 0;
			}
			return found;
		}

		/// <summary>
		/// Resets all chages to the last commit and sets all flags to false.
		/// </summary>
		public void ResetChanges()
		{
			// The collection is restored before the fields, so the pressure class list matches the
			// committed state even when no save copy exists.
			CollectionReset();
			if (SaveCopy != null)
			{
				Guid = SaveCopy.Guid;
				JointName = SaveCopy.JointName;
				EndCondition1 = SaveCopy.EndCondition1;
				FlangeStandard = SaveCopy.FlangeStandard;
				EndCondition2 = SaveCopy.EndCondition2;
				IsLugSet = SaveCopy.IsLugSet;
				IsRemovable = SaveCopy.IsRemovable;
				IsReadOnly = SaveCopy.IsReadOnly;
				IsHidden = SaveCopy.IsHidden;
				IsDeleted = SaveCopy.IsDeleted;
				IsNew = SaveCopy.IsNew;
			}
			IsModified = false;
		}

		/// <summary>
		/// Makes a copy of the item for reset into <see cref="SaveCopy"/>.
		/// </summary>
		public void MakeSaveCopy()
		{
			SaveCopy = Clone();
			// Clearing the saved collection lets the next CollectionSave take a fresh snapshot of
			// the current list.
			PressureClassesSave = null;
		}

		/// <summary>
		/// Gets or sets the copy of the item used for reset.
		/// </summary>
		public BoltPartsJoint SaveCopy
		{
			get => _saveCopy;
			set => _saveCopy = value;
		}

		/// <summary>
		/// Makes a copy of the object without save copy for not to be recoursive.
		/// </summary>
		/// <returns>Returns the cloned object.</returns>
		public BoltPartsJoint Clone()
		{
			// The clone is created with isDeleted false and keeps the defaults for IsNew and the
			// fresh-added flag, so these flags are never part of a snapshot.
			BoltPartsJoint copy = new(Parent, JointName, EndCondition1, EndCondition2, IsLugSet, Guid, false)
			{
				IsRemovable = this.IsRemovable,
				IsReadOnly = this.IsReadOnly,
				IsHidden = this.IsHidden,
				HasChildsLoaded = this.HasChildsLoaded
			};

			return copy;
		}

		public BoltPartsJoint Copy(out bool isUpdated, BoltPartsFlangeStandard parent = null, bool checkDuplicates = false, bool replaceItem = false, bool extendChildren = false)
		{
			BoltPartsJoint jointPart = null;
			if (parent == null)
				parent = Parent;

			// Snapshots the target parent's joint list first, so the copy or replacement can be
			// undone through the parent's reset.
			parent.CollectionSave();

			bool noDuplicate = true;
			if (checkDuplicates)
			{
				// Duplicates match on name, both end conditions and the lug flag; Guid and flange
				// standard are ignored.
				List<BoltPartsJoint> duplicates = new(parent.Joints.Where(o => o.JointName == JointName &&
					o.EndCondition1 == EndCondition1 && o.EndCondition2 == EndCondition2 && o.IsLugSet == IsLugSet));

				if (duplicates.Count > 0)
				{
					noDuplicate = false;

					// Replacing updates the first match in place and revives it as a modified,
					// non-new joint; the children are then merged into it without further
					// duplicate checks.
					if (replaceItem)
					{
						jointPart = duplicates[0];
						jointPart.JointName = JointName;
						jointPart.EndCondition1 = EndCondition1;
						jointPart.EndCondition2 = EndCondition2;
						jointPart.IsLugSet = IsLugSet;
						jointPart.IsRemovable = IsRemovable;
						jointPart.IsReadOnly = IsReadOnly;
						jointPart.IsHidden = IsHidden;
						jointPart.IsDeleted = false;
						jointPart.IsNew = false;
						jointPart.IsModified = true;

						checkDuplicates = false;
						replaceItem = false;
					}
				}
			}
			if (noDuplicate)
			{
				jointPart = new BoltPartsJoint(parent, JointName, EndCondition1, EndCondition2, IsLugSet, Guid.NewGuid(), false)
				{
					IsRemovable = this.IsRemovable,
					IsReadOnly = this.IsReadOnly,
					IsHidden = this.IsHidden,
					IsNew = true,
					HasChildsLoaded = this.HasChildsLoaded
				};
				checkDuplicates = false;
				replaceItem = false;
			}
			// isUpdated is false only when a duplicate existed and replaceItem was not set; in
			// that case nothing is copied.
			isUpdated = jointPart != null;

			if (isUpdated)
			{
				CopyChildren(jointPart, checkDuplicates, replaceItem, extendChildren);
			}
			// A replaced duplicate is reported through isUpdated but returns null, so CopyTo never
			// adds it to the parent a second time.
			return noDuplicate ? jointPart : null;
		}

		public override BoltPartsBase CopyTo(BoltPartsBase parent, out bool isUpdated, bool checkDuplicates = false, bool replaceItem = false, bool extendChildren = false)
		{
			BoltPartsJoint copy = null;

			isUpdated = false;
			BoltPartsFlangeStandard fange = parent as BoltPartsFlangeStandard;
			if (fange != null)
			{
				copy = Copy(out isUpdated, fange, checkDuplicates, replaceItem, extendChildren);
				if (copy != null)
				{
					fange.Joints.Add(copy);
				}
			}
			return copy;
		}

		/// <summary>
		/// Unlike Copy, this always creates a new joint through the parent, with fresh values and a
		/// new Guid, and does no duplicate check.
		/// </summary>
		public BoltPartsJoint CopyAs(BoltPartsFlangeStandard parent, string jointName, string endConditions1, string endConditions2, bool isLugSet)
		{
			BoltPartsJoint jointPart = parent.AddJoint(jointName, endConditions1, endConditions2, isLugSet, Guid.NewGuid(), false);

			jointPart.IsRemovable = this.IsRemovable;
			jointPart.IsReadOnly = this.IsReadOnly;
			jointPart.IsHidden = this.IsHidden;
			jointPart.IsNew = true;
			CopyChildren(jointPart);
			return jointPart;
		}

		/// <summary>
		/// Gets a data table of a work template of the class type.
		/// </summary>
		/// <returns>Returns the work data table of the joints.</returns>
		public static DataTable GetWorkDataTable(BoltPartsJoint source)
		{
			// The table is built once per process, taking column types from the first source's
			// parent table; later calls ignore their source for the schema.
			if (_jointsTable == null)
			{
				_jointsTable = new DataTable();

				DataColumn classType = new DataColumn("ClassType", typeof(BoltPartsClassType));
				_jointsTable.Columns.Add(classType);

				DataColumn boltPartsGuid = new DataColumn("Guid", typeof(Guid));
				_jointsTable.Columns.Add(boltPartsGuid);

				DataColumn jointBaseName = new DataColumn("JointBaseName", typeof(string))
				{
					Caption = PlantToolsResources.BoltCalculationSetup_Joint_Kay_Property
				};
				_jointsTable.Columns.Add(jointBaseName);

				DataColumn jointName = source.Parent.JointsDataTable.Columns["JointName"];
				DataColumn newJointName = new DataColumn(jointName.ColumnName, jointName.DataType)
				{
					Caption = SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("JointName")
				};
				_jointsTable.Columns.Add(newJointName);

				DataColumn endCondition1 = source.Parent.JointsDataTable.Columns["EndConditions1"];
				DataColumn newEndCondition1 = new DataColumn(endCondition1.ColumnName, endCondition1.DataType)
				{
					Caption = SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("EndConditions1")
				};
				_jointsTable.Columns.Add(newEndCondition1);

				DataColumn endCondition2 = source.Parent.JointsDataTable.Columns["EndConditions2"];
				DataColumn newEndCondition2 = new DataColumn(endCondition2.ColumnName, endCondition2.DataType)
				{
					Caption = SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("EndConditions2")
				};
				_jointsTable.Columns.Add(newEndCondition2);

				DataColumn isLugSet = source.Parent.JointsDataTable.Columns["IsLugSet"];
				DataColumn newIsLugSet = new DataColumn(isLugSet.ColumnName, isLugSet.DataType)
				{
					Caption = SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("IsLugSet")
				};
				_jointsTable.Columns.Add(newIsLugSet);

				DataColumn isReadOnly = new DataColumn("IsReadOnly", typeof(bool));
				_jointsTable.Columns.Add(isReadOnly);

				DataColumn isNew = new DataColumn("IsNew", typeof(bool));
				_jointsTable.Columns.Add(isNew);

				DataColumn isDeleted = new DataColumn("IsDeleted", typeof(bool));
				_jointsTable.Columns.Add(isDeleted);

				DataColumn isFreshAdded = new DataColumn("IsFreshAdded", typeof(bool));
				_jointsTable.Columns.Add(isFreshAdded);
			}
			return _jointsTable;
		}

		/// <summary>
		/// Converts a bolt component to a data row.
		/// </summary>
		/// <param name="source">Is the bolt component to convert.</param>
		/// <returns>Returns a converted data row.</returns>
		public static explicit operator DataRow(BoltPartsJoint source)
		{
			DataRow row = GetWorkDataTable(source).NewRow();

			row["ClassType"] = source.ClassType;
			row["Guid"] = source.Guid;
			// The same name fills both JointBaseName and JointName; only the captions differ.
			row["JointBaseName"] = source.JointName;
			row["JointName"] = source.JointName;
			row["EndConditions1"] = source.EndCondition1;
			row["EndConditions2"] = source.EndCondition2;
			row["IsLugSet"] = source.IsLugSet;
			row["IsReadOnly"] = source.IsReadOnly;
			row["IsNew"] = source.IsNew;
			row["IsDeleted"] = source.IsDeleted;
			row["IsFreshAdded"] = source.IsFreshAdded;
			return row;
		}

		public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
		{
			bool changed = HasChanges;
			bool saved = false;
			DataTable workTable = Parent.JointsDataTable;

			if (changed)
			{
				// Applying the pressure classes can change this joint's flags, for example through
				// SetIsDeleted, so they are saved here and restored after the loop.
				bool isNew = _isNew;
				bool isFreshAdded = _isFreshAdded;
				bool isDeleted = _isDeleted;

				if (_isDeleted)
				{
					// A deleted joint forces deletion of all its pressure classes, loading them
					// first if needed, before their changes are applied.
					foreach (BoltPartsPressure pressureClass in this.PressureClasses)
						pressureClass.IsDeleted = _isDeleted;
				}

				if (PressureClassesList != null)
				{
					foreach (BoltPartsPressure pressureClass in PressureClassesList)
						pressureClass.IsUpdated = (saved |= pressureClass.ApplyChanges(prj, isLastPrj, ref prjDbChanges, valueSave));
				}
				_isNew = isNew;
				_isFreshAdded = isFreshAdded;
				_isDeleted = isDeleted;

				if (IsChanged && workTable != null)
				{
					// SingleOrDefault throws if two rows share this Guid.
					DataRow row = workTable.AsEnumerable().SingleOrDefault(r => r.Field<Guid>("Guid") == Guid);

					// A new joint with no existing row gets a fresh row, so InsertData has
					// something to write.
					if (IsNew && !IsDeleted)
					{
						if (row == null)
						{
							row = workTable.NewRow();
							workTable.Rows.Add(row);
						}
					}

					if (row != null)
					{
						if (IsChanged && !IsDeleted)
						{
							row["JointName"] = JointName;
							row["EndConditions1"] = EndCondition1;
							row["EndConditions2"] = EndCondition2;
							row["IsLugSet"] = IsLugSet;
							row["Guid"] = Guid;
							row["Parent"] = Parent.Guid;
						}

						// Deleting a joint that was never inserted skips the database; a new row
						// is inserted and any other change is updated, keyed on Guid.
						if (IsDeleted && !IsNew)
							saved |= DataHandler.DeleteData("Joints", row, "Guid");
						else if (IsNew && !IsDeleted)
							saved |= DataHandler.InsertData("Joints", row, "Guid");
						else if (IsChanged)
							saved |= DataHandler.UpdateData("Joints", row, "Guid");
					}
				}

				if (saved)
				{
					// The in-memory state is only re-baselined when something actually reached the
					// database.
					Reset(true);
				}
			}
			prjDbChanges |= saved;
			return changed;
		}

		public void Reset(bool afterApply = false)
		{
            // The joint's own flags are kept across the child loop, so resetting the children
            // cannot change them.
            bool isNew = _isNew;
            bool isFreshAdded = _isFreshAdded;
            bool isDeleted = _isDeleted;
            List<BoltPartsPressure> removePressureClasses = new List<BoltPartsPressure>();
			// Throws if PressureClassesList is still null, that is, if the children were never
			// loaded or assigned.
			foreach (BoltPartsPressure pressureClass in PressureClassesList)
			{
				if ((afterApply && pressureClass.IsUpdated) || !afterApply)
				{
					// After apply, deleted classes are dropped and the rest are re-snapshotted; on
					// a plain reset, new classes are dropped and the rest are rolled back.
					if ((afterApply && pressureClass.IsDeleted) || (!afterApply && pressureClass.IsNew))
						removePressureClasses.Add(pressureClass);
					else if (afterApply)
						pressureClass?.MakeSaveCopy();
					else
						pressureClass.ResetChanges();

					pressureClass.IsNew = false;
					pressureClass.IsFreshAdded = false;
					pressureClass.IsDeleted = false;
					pressureClass.IsUpdated = false;
					pressureClass.IsModified = false;
				}
			}

            _isNew = isNew;
            _isFreshAdded = isFreshAdded;
            _isDeleted = isDeleted;
			IsModified = false;

			// Removal is done after the loop because a list cannot be changed while it is
			// enumerated.
			foreach (BoltPartsPressure pressureClass in removePressureClasses)
			{
				PressureClassesList.Remove(pressureClass);
			}
        }
        #endregion

        #region Compare Overrides
        /// <summary>
        /// Compares this instance with a specified object for equality.
        /// </summary>
        /// <param name="second">The object to compare to the current instance.</param>
        /// <returns>Returns true, if the objects are equal, otherwise false.</returns>
        public bool Compare(BoltPartsJoint second)
		{
			if (second == null) return false;

			return Guid == second.Guid && JointName == second.JointName && EndCondition1 == second.EndCondition1 &&
				FlangeStandard == second.FlangeStandard && EndCondition2 == second.EndCondition2 && IsLugSet == second.IsLugSet &&
				IsRemovable == second.IsRemovable && IsReadOnly == second.IsReadOnly && IsHidden == second.IsHidden &&
				(IsNew == IsDeleted || IsDeleted == second.IsDeleted && IsNew == second.IsNew);
		}

		/// <summary>
		/// Compares two instances for equality.
		/// </summary>
		/// <param name="first">Is the instance to compare from.</param>
		/// <param name="second">The object to compare to the current instance.</param>
		/// <returns>Returns true, if the objects are equal, otherwise false.</returns>
		public static new bool Equals(object first, object second)
		{
			if (first == null && second == null)
				return true;
			else if (first == null)
				return false;
			else if (second == null)
				return false;
			else
				return ((BoltPartsJoint)first).Compare((BoltPartsJoint)second);
		}

		/// <summary>Determines whether the specified object is equal to the current object.</summary>
		/// <param name="second">The object to compare with the current object.</param>
		/// <returns>
		/// <para>true - the specified object is equal to the current object, otherwise false.</para>
		/// </returns>
		public override bool Equals(object second)
		{
			if (second == null) return false;

			return second is BoltPartsJoint && Compare((BoltPartsJoint)second);
		}

		/// <summary>Indicates whether two instances are equal.</summary>
		/// <param name="first">The first object to compare</param>
		/// <param name="second">The object to compare to the first object.</param>
		/// <returns>Returns true, if the objects are equal, otherwise false.</returns>
		public static bool operator ==(BoltPartsJoint first, BoltPartsJoint second)
		{
			return BoltPartsJoint.Equals(first, second);
		}

		/// <summary>Indicates whether two instances are not equal.</summary>
		/// <param name="first">The first object to compare</param>
		/// <param name="second">The object to compare to the first object.</param>
		/// <returns>Returns true, if the objects are not equal, otherwise false.</returns>
		public static bool operator !=(BoltPartsJoint first, BoltPartsJoint second)
		{
			return !BoltPartsJoint.Equals(first, second);
		}

		/// <summary>Returns the hash code for this instance.</summary>
		/// <returns>A 32-bit signed integer hash code.</returns>
		public override int GetHashCode()
		{
			// Every field used by Compare is hashed except the IsNew and IsDeleted flags, so equal
			// objects still share a hash.
			return ((((((((7*3 ^ Guid.GetHashCode()) * 3 ^ 
			(string.IsNullOrEmpty(JointName) ? 0 : JointName.GetHashCode())) * 3 ^
			(string.IsNullOrEmpty(EndCondition1) ? 0 : EndCondition1.GetHashCode())) * 3 ^
			(string.IsNullOrEmpty(FlangeStandard) ? 0 : FlangeStandard.GetHashCode())) * 3 ^
			(string.IsNullOrEmpty(EndCondition2) ? 0 : EndCondition2.GetHashCode())) * 3 ^
			IsLugSet.GetHashCode()) * 3 ^
			IsRemovable.GetHashCode()) * 3 ^ IsReadOnly.GetHashCode()) * 3 ^ IsHidden.GetHashCode();
		}

		/// <summary>
		/// Creates and returns a string representation of the bolt part joint.
		/// </summary>
		/// <returns>A string that represents the current instance.</returns>
		public override string ToString()
		{
			return base.ToString() + ": " + string.Format(
				"{0}\n{1}/{2}",
				JointName,
				!string.IsNullOrEmpty(EndCondition1)? EndCondition1 : string.Empty,
				!string.IsNullOrEmpty(EndCondition2)? EndCondition2 : string.Empty);
		}

		#endregion

		#region Child Handling
		public DataTable PressureClassesDataTable
		{
			get
			{
				// An empty cached table is requeried each time, so a joint with no pressure
				// classes hits the database on every read.
				if (_pressureClassesDataTable == null || _pressureClassesDataTable.Rows.Count == 0)
				{
					string filter;
					// The Guid is matched in brace format in upper case, as in {ABC...}, so the
					// stored Parent values must use that form.
					filter = string.Format("{0} = '{1}'", PlantProjectConfig.DataHandler.DataHandler.DecorateNameForSqlQuery("Parent"), Guid.ToString("B").ToUpper());
					_pressureClassesDataTable = DataHandler.GetValues("PressureClasses", where: filter);
				}

				return _pressureClassesDataTable;
			}
			set
			{
				_pressureClassesDataTable = value;
			}
		}

		/// <summary>
		/// Gets or sets the pressure classes of the joint.
		/// </summary>
		public List<BoltPartsPressure> PressureClasses
		{
			get
			{
				if (!HasChildsLoaded)
				{
					// The flag is set before loading so a nested access during the load does not
					// start a second load.
					HasChildsLoaded = true;

					if (PressureClassesList == null)
						PressureClassesList = new List<BoltPartsPressure>();

					DataTable workTable = PressureClassesDataTable;
					if (workTable != null)
					{
						string pressure;
						Guid guid;
						BoltPartsPressure pressureClass;

						foreach (DataRow row in workTable.Rows)
						{
							pressure = row["PressureClass"].ToString();
							guid = (Guid)row["Guid"];
							// Loaded classes inherit the joint's deleted state, and each gets its
							// own save copy immediately.
							pressureClass = new BoltPartsPressure(this, pressure, guid, IsDeleted);

							pressureClass?.MakeSaveCopy();

							PressureClassesList.Add(pressureClass);
						}
						CollectionSave();
					}

					// The joint's save copy is only taken on first load, after the collection
					// snapshot, so ResetChanges has a baseline.
					if (SaveCopy == null)
						SaveCopy = Clone();
				}
				return PressureClassesList;
			}
			set
			{
				HasChildsLoaded = true;
				PressureClassesList = value;
			}
		}

		public List<BoltPartsPressure> PressureClassesList
		{
			get
			{
				return _pressureClassesList;
			}
			set
			{
				_pressureClassesList = value;
			}
		}

		/// <summary>
		/// Gets a pressure class by name.
		/// </summary>
		public BoltPartsPressure this[string pressure]
		{
			get
			{
				return PressureClasses.Find(o => o.Pressure == pressure);
			}
		}

		/// <summary>
		/// Gets a pressure class by guid.
		/// </summary>
		public BoltPartsPressure this[Guid guid]
		{
			get
			{
				return PressureClasses.Find(o => o.Guid == guid);
			}
		}

		public List<string> UsedPressureClasses
		{
			get
			{
				return PressureClasses.Select(o => o.Pressure).ToList();
			}
		}

		public List<BoltPartsPressure> PressureClassesSave
		{
			get
			{
				return _pressureClassesListSave;
			}
			set
			{
				_pressureClassesListSave = value;
			}
		}

		public void CollectionReset()
		{
			if (PressureClassesSave != null)
			{
				// The current items are rolled back before the list itself is replaced, so classes
				// restored from the snapshot also carry their committed values.
				foreach (BoltPartsPressure pressureClass in PressureClassesList)
				{
					pressureClass.ResetChanges();
				}

				PressureClassesList = new List<BoltPartsPressure>(PressureClassesSave);
			}
		}

		public void CollectionSave()
		{
			List<BoltPartsPressure> saveList = PressureClassesList;

			// Only the first snapshot since the last MakeSaveCopy is kept; later calls keep the
			// earlier baseline until it is cleared.
			if (PressureClassesSave == null && saveList != null)
			{
				foreach (BoltPartsPressure pressureClass in saveList)
				{
					pressureClass.CollectionSave();
				}
				PressureClassesSave = new List<BoltPartsPressure>(saveList);
			}
		}

		/// <summary>
		/// Copies the pressure classes of this joint to the given joint.
		/// </summary>
		/// <param name="parentJoint">Is the joint to copy the pressure classes to.</param>
		/// <param name="checkDuplicates">Indicates wether duplicates should check or not.</param>
		/// <param name="replaceItem">Indicates wether new items should be replace already existing items (is only valid, if checkDuplocates is true).</param>
		/// <param name="extendChildren">Indicates that duplicates should extended with their children until all duplicates were found.</param>
		public void CopyChildren(BoltPartsJoint parentJoint, bool checkDuplicates = false, bool replaceItem = false, bool extendChildren = false)
		{
			if (HasChildren)
			{
				// The target's collection is snapshotted before the copies are added, so the copy
				// can still be reset.
				parentJoint.CollectionSave();
				parentJoint.PressureClasses = parentJoint.PressureClasses ?? new List<BoltPartsPressure>();

				BoltPartsPressure copy;
				bool updated;

				foreach (BoltPartsPressure component in PressureClasses)
				{
					copy = component.Copy(out updated, parentJoint, checkDuplicates, replaceItem, extendChildren);
					if (updated)
						parentJoint.PressureClasses.Add(copy);
				}
			}
		}
		#endregion
	}
}
