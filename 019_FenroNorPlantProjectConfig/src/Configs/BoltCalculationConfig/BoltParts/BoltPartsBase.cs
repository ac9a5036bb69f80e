/*
 * Provides the abstract base for nodes in a tree of bolt part definitions, plus an extension that
 * turns each BoltPartsClassType into a localized display string, singular or plural. Each node
 * records its class type, name and parent, the BoltParts object taken from its parent at
 * construction, a Guid created on first read, and flags for read-only, hidden, removable, updated,
 * modified and children-loaded state. Display name, deleted, fresh-added and new state, copying
 * and definition matching are left to subclasses through abstract methods, which the matching
 * properties call. Static members hold a copy-in-progress flag and two key strings shared by all
 * nodes.
 */
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolResources.Resources;
using System;

namespace FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltParts
{   
    public static class BoltPartsClassTypeExtensions
    {
        /// <summary>
        /// Chooses the plural resource when multiple is true and the singular one otherwise; for
        /// example, Joint with multiple true gives the Joint_Multiple text. None, and any value
        /// without a case, gives null.
        /// </summary>
        public static string ToFriendlyString(this BoltPartsClassType sourceClassType, bool multiple = false)
        {
            string friendlyString = null;

            switch (sourceClassType)
            {
                case BoltPartsClassType.Base:
                    friendlyString = multiple ? PlantToolsResources.BoltPartsClassTypeExtensions_Base_Multiple : PlantToolsResources.BoltPartsClassTypeExtensions_Base_Single;
                    break;
                case BoltPartsClassType.Spec:
                    friendlyString = multiple ? PlantToolsResources.BoltPartsClassTypeExtensions_Spec_Multiple : PlantToolsResources.BoltPartsClassTypeExtensions_Spec_Single;
                    break;
                case BoltPartsClassType.FlangeStandard:
                    friendlyString = multiple ? PlantToolsResources.BoltPartsClassTypeExtensions_FlangeStandard_Multiple : PlantToolsResources.BoltPartsClassTypeExtensions_FlangeStandard_Single;
                    break;
                case BoltPartsClassType.Joint:
                    friendlyString = multiple ? PlantToolsResources.BoltPartsClassTypeExtensions_Joint_Multiple : PlantToolsResources.BoltPartsClassTypeExtensions_Joint_Single;
                    break;
                case BoltPartsClassType.PressureClass:
                    friendlyString = multiple ? PlantToolsResources.BoltPartsClassTypeExtensions_PressureClass_Multiple : PlantToolsResources.BoltPartsClassTypeExtensions_PressureClass_Single;
                    break;
                case BoltPartsClassType.NominalDiameter:
                    friendlyString = multiple ? PlantToolsResources.BoltPartsClassTypeExtensions_NominalDiameter_Multiple : PlantToolsResources.BoltPartsClassTypeExtensions_NominalDiameter_Single;
                    break;
                case BoltPartsClassType.Part:
                    friendlyString = multiple ? PlantToolsResources.BoltPartsClassTypeExtensions_Part_Multiple : PlantToolsResources.BoltPartsClassTypeExtensions_Part_Single;
                    break;
                default:
                    break;
            }

            return friendlyString;
        }
    }

    public abstract class BoltPartsBase
    {
        private readonly BoltPartsClassType _classType;
        /// <summary>
        /// Null for a node built without a parent, unless set later; a child copies its parent's
        /// reference at construction.
        /// </summary>
        private BoltParts _boltParts = null;
        private string _name;
        private string _toolTip;

        private bool _isReadOnly = false;
        private bool _isHidden = false;

        /// <summary>
        /// Nodes are removable unless a caller clears this flag; the other flags all start false.
        /// </summary>
        private bool _isRemovable = true;

        private BoltPartsBase _parent = null;

        /// <summary>
        /// Guid.Empty marks a node whose Guid has not been created yet; see the Guid getter.
        /// </summary>
        private Guid _guid = Guid.Empty;

        private bool _isUpdated = false;
        private bool _isModified = false;

        private bool _hasChildsLoaded = false;

        /// <summary>
        /// Static and publicly writable, so its value is shared by every node and every caller in
        /// the process.
        /// </summary>
        public static bool IsCopying = false;

        public static string FreshAddedKey = "IsFreshAdded";
        public static string DataGuidKey = "DataGuid";

        /// <summary>
        /// The default guid argument, new Guid(), equals Guid.Empty, so leaving it out makes the
        /// Guid getter create a fresh one on first read. The name must not be null, because
        /// ToCharArray is called on it.
        /// </summary>
        public BoltPartsBase(BoltPartsClassType classType, BoltPartsBase parent, string name, Guid guid = new Guid())
        {
            this._classType = classType;
            this._name = new string(name.ToCharArray());
            this.Guid = guid;

            // Parent is assigned before BoltParts is copied from it. A parent's later change of
            // BoltParts is not passed on to children that already exist.
            this.Parent = parent;
            if (this.Parent != null)
            {
                this.BoltParts = parent.BoltParts;
            }
        }

        public Guid Guid
        {
            get
            {
                // Creates and keeps a new Guid on first read. Setting Guid.Empty again makes the
                // next read produce a different Guid.
                if (this._guid == Guid.Empty)
                {
                    this._guid = Guid.NewGuid();
                }
                return this._guid;
            }
            set { this._guid = value; }
        }

        public BoltPartsBase Parent
        {
            get { return this._parent; }
            set { this._parent = value; }
        }

        /// <summary>
        /// Requires a parent: on a root node Parent is null and reading this throws
        /// NullReferenceException.
        /// </summary>
        public Guid ParentGuid
        {
            get { return this.Parent.Guid; }
        }

        public BoltParts BoltParts
        {
            get { return this._boltParts; }
            set { this._boltParts = value; }
        }

        public string Name
        {
            get { return this._name; }
            set { this._name = value; }
        }

        public string DisplayName
        {
            get { return this.GetDisplayName(); }
        }

        public string ToolTip
        {
            get 
            {
                // Falls back to Name when no tooltip is set or it is empty, so the tooltip is
                // never empty while Name is not.
                if (string.IsNullOrEmpty(this._toolTip))
                {
                    return this.Name;
                }
                return this._toolTip; 
            }
            set { this._toolTip = value; }
        }

        public BoltPartsClassType ClassType
        {
            get { return this._classType; }
        }

        public bool IsDeleted
        {
            get { return this.GetIsDeleted(); }
            // The setter calls SetIsDeleted with forAllChildren left at its default of true, so
            // setting the property takes whatever child handling the subclass applies for that
            // value.
            set { this.SetIsDeleted(value); }
        }

        public bool HasDeleted
        {
            get { return this.GetHasDeleted(); }
        }

        public bool IsFreshAdded
        {
            get { return this.GetIsFreshAdded(); }
            set { this.SetIsFreshAdded(value); }
        }

        public bool IsNew
        {
            get { return this.GetIsNew(); }
            set {this.SetIsNew(value); }
        }

        /// <summary>
        /// A value indicating whether this instance is read-only.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is read-only; otherwise, <c>false</c>.
        /// </value>
        public bool IsReadOnly
        {
            get { return this._isReadOnly; }
            set { this._isReadOnly = value; }
        }

        /// <summary>
        /// A value indicating whether this instance is hidden.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is hidden; otherwise, <c>false</c>.
        /// </value>
        public bool IsHidden
        {
            get { return this._isHidden; }
            set { this._isHidden = value; }
        }

        /// <summary>
        /// A value indicating whether this instance is removable.
        /// </summary>
        public bool IsRemovable
        {
            get { return this._isRemovable; }
            set { this._isRemovable = value; }
        }

        /// <summary>
        /// A value indicating whether this instance has been updated.
        /// </summary>
        public bool IsUpdated
        {
            get { return this._isUpdated; }
            set { this._isUpdated = value; }
        }

        /// <summary>
        /// A value indicating whether this instance is modified.
        /// </summary>
        public bool IsModified
        {
            get { return this._isModified; }
            set { this._isModified = value; }
        }

        /// <summary>
        /// A value indicating whether this instance has had all childs loaded.
        /// </summary>
        public bool HasChildsLoaded
        {
            get { return this._hasChildsLoaded; }
            set { this._hasChildsLoaded = value; }
        }

        public abstract string GetDisplayName();

        public abstract bool GetIsDeleted();

        /// <summary>
        /// forAllChildren defaults to true; a caller must pass false to limit the change to this
        /// node.
        /// </summary>
        public abstract void SetIsDeleted(bool isDeleted, bool forAllChildren = true);
        
        public abstract bool GetHasDeleted();

        public abstract bool GetIsFreshAdded();
        public abstract void SetIsFreshAdded(bool isFreshAdded);

        public abstract bool GetIsNew();

        /// <summary>
        /// Sets a value indicating whether this instance is new.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is new; otherwise, <c>false</c>.
        /// </value>
        public abstract void SetIsNew(bool isNew);

        public abstract BoltPartsBase CopyTo(BoltPartsBase parent, out bool isUpdated, bool checkDuplicates = false, bool replace = false, bool extendChildren = false);

        public abstract bool ContainsDefinition(BoltPartsBase definition);
    }
}
