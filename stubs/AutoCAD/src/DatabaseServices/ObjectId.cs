// Stand-in for the CAD host's API (Autodesk.AutoCAD.DatabaseServices): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>Id of an object in an open drawing database: the database and the object's handle.</summary>
    public struct ObjectId : IEquatable<ObjectId>, IComparable<ObjectId>
    {
        public static readonly ObjectId Null = default(ObjectId);

        internal ObjectId(Database database, long handle)
        {
            Database = database;
            Handle = new Handle(handle);
        }

        public Database Database { get; }

        public Handle Handle { get; }

        public bool IsNull => Database == null;

        /// <summary>Not null and known to its database (erased objects stay valid).</summary>
        public bool IsValid => Database != null && Database.Lookup(this) != null;

        public bool IsErased
        {
            get
            {
                DBObject obj = Database?.Lookup(this);
                return obj == null || obj.IsErased;
            }
        }

        public bool IsEffectivelyErased => IsErased;

        public bool IsResident => IsValid;

        /// <summary>The runtime class of the object (the stand-in's class name of it).</summary>
        public Runtime.RXClass ObjectClass
        {
            get
            {
                DBObject obj = Database?.Lookup(this);
                return obj == null ? null : Runtime.RXObject.GetClass(obj.GetType());
            }
        }

        /// <summary>Opens the object through the top transaction of its database, or directly when there is none.</summary>
        public DBObject GetObject(OpenMode mode)
        {
            if (Database == null)
            {
                throw new Runtime.Exception(Runtime.ErrorStatus.NullObjectId);
            }

            return Database.TransactionManager.GetObject(this, mode, false);
        }

        public DBObject GetObject(OpenMode mode, bool openErased) => Database.TransactionManager.GetObject(this, mode, openErased);

        public DBObject Open(OpenMode mode) => GetObject(mode);

        public bool Equals(ObjectId other) => Database == other.Database && Handle == other.Handle;

        public override bool Equals(object obj) => obj is ObjectId other && Equals(other);

        public override int GetHashCode() => Handle.GetHashCode();

        public int CompareTo(ObjectId other) => Handle.Value.CompareTo(other.Handle.Value);

        public override string ToString() => "(" + Handle.Value + ")";

        public static bool operator ==(ObjectId a, ObjectId b) => a.Equals(b);

        public static bool operator !=(ObjectId a, ObjectId b) => !a.Equals(b);
    }
}
