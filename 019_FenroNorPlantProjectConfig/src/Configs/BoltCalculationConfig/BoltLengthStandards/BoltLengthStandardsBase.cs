/*
 * An abstract base for the three kinds of node in the bolt length standards tree: part type,
 * standard and size. It holds the state they share: name, tooltip, a lazily created Guid and the
 * new, read-only, hidden and removable flags. Deleted, fresh-added, has-deleted and display-name
 * state live in each subclass, and the properties here only forward to its abstract Get/Set
 * methods. A node also keeps a reference to the owning BoltLengthStandards object.
 */
using System;

namespace FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltLengthStandards
{
    public abstract class BoltLengthStandardsBase
    {
        /// <summary>
        /// Tag passed by each subclass constructor and exposed through ClassType.
        /// </summary>
        public enum BoltLengthStandardsClassType { PartType, Standard, BoltSize }

        public static string FreshAddedKey = "IsFreshAdded";
        public static string DataGuidKey = "DataGuid";

        private readonly BoltLengthStandardsClassType _classType;
        private readonly BoltLengthStandards _boltLengthStandards;
        private string _name;

        private string _toolTip;

        private bool _isNew;
        private bool _isReadOnly;
        private bool _isHidden;
        /// <summary>
        /// Removable is the only flag that starts as true; new, read-only and hidden start as
        /// false.
        /// </summary>
        private bool _isRemovable = true;
        private Guid _guid = Guid.Empty;

        /// <summary>
        /// An omitted guid arrives as Guid.Empty, and the Guid getter replaces it on first read.
        /// </summary>
        public BoltLengthStandardsBase(BoltLengthStandardsClassType classType, BoltLengthStandards boltLengthStandards, string name, Guid guid = default(Guid))
        {
            _classType = classType;
            _boltLengthStandards = boltLengthStandards;
            _name = name;
            _guid = guid;
        }

        /// <summary>
        /// The first read of an empty Guid stores a new one, so later reads, Compare and
        /// GetHashCode all see that same value. Setting Guid.Empty makes the next read generate a
        /// fresh one.
        /// </summary>
        public Guid Guid { get => _guid == Guid.Empty ? _guid = Guid.NewGuid() : _guid; set => _guid = value; }
        public BoltLengthStandards BoltLengthStandards => _boltLengthStandards;
        public string Name { get => _name; set => _name = value; }
        public string DisplayName => GetDisplayName();
        /// <summary>
        /// An unset or empty tooltip falls back to Name, so a node with Name "M16" and no tooltip
        /// shows "M16".
        /// </summary>
        public string ToolTip { get => string.IsNullOrEmpty(_toolTip) ? Name : _toolTip; set => _toolTip = value; }
        public BoltLengthStandardsClassType ClassType => _classType;
        /// <summary>
        /// Assigning IsDeleted uses the default forAllChildren = true, so any cascading the
        /// subclass does always runs through this property.
        /// </summary>
        public bool IsDeleted { get => GetIsDeleted(); set => SetIsDeleted(value); }
        public bool HasDeleted => GetHasDeleted();
        public bool IsFreshAdded { get => GetIsFreshAdded(); set => SetIsFreshAdded(value); }
        public bool IsReadOnly { get => _isReadOnly; set => _isReadOnly = value; }
        public bool IsHidden { get => _isHidden; set => _isHidden = value; }
        public bool IsRemovable { get => _isRemovable; set => _isRemovable = value; }
        public bool IsNew { get => _isNew; set => _isNew = value; }

        public override string ToString()
        {
            return $"{base.ToString()}, Name: <{Name}>, Guid: <{Guid}>";
        }

        public abstract bool GetIsDeleted();
        /// <summary>
        /// When forAllChildren is true, a subclass may pass the flag down to its children.
        /// </summary>
        public abstract void SetIsDeleted(bool isDeleted, bool forAllChildren = true);
        public abstract bool GetHasDeleted();
        public abstract string GetDisplayName();
        public abstract bool GetIsFreshAdded();
        public abstract void SetIsFreshAdded(bool isFreshAdded);
    }
}
