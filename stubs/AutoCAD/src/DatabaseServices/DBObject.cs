// Stand-in for the CAD host's API (Autodesk.AutoCAD.DatabaseServices): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>An object held by a drawing database.</summary>
    public class DBObject : GraphicsInterface.Drawable, IDisposable
    {
        private OpenMode _openMode = OpenMode.ForWrite;

        public ObjectId ObjectId { get; internal set; }

        public override ObjectId Id => ObjectId;

        public Database Database => ObjectId.Database;

        public ObjectId OwnerId { get; internal set; }

        public Handle Handle => ObjectId.Handle;

        public bool IsErased { get; private set; }

        public bool IsWriteEnabled => _openMode == OpenMode.ForWrite;

        public ObjectId ExtensionDictionary { get; private set; }

        /// <summary>Extended data of the object (application name first, then its values).</summary>
        public ResultBuffer XData { get; set; }

        public GraphicsInterface.Drawable Drawable => this;

        public bool IsReadEnabled => true;

        public bool IsNewObject => ObjectId.IsNull;

        public bool IsModified => Database != null && Database.DbMod > 0;

        public bool IsTransactionResident => !ObjectId.IsNull;

        // The stand-in has no undo, notification, proxy, field or annotation machinery: these states never arise.
        public bool IsEraseStatusToggled => false;
        public bool IsNotifyEnabled => false;
        public bool IsModifiedXData => false;
        public bool IsModifiedGraphics => false;
        public bool IsNotifying => false;
        public bool IsUndoing => false;
        public bool IsCancelling => false;
        public bool IsReallyClosing => false;
        public bool IsAProxy => false;
        public bool IsObjectIdsInFlux => false;
        public bool HasSaveVersionOverride => false;
        public bool HasFields => false;
        public object UndoFiler => null;
        public object AcadObject => null;
        public string MergeStyle => "Ignore";
        public string Annotative => "NotApplicable";
        public string PaperOrientation => "NotApplicable";
        public string ObjectBirthVersion => "Current";
        public System.Guid ClassID => GetType().GUID;

        /// <summary>A copy of the object that belongs to no database yet.</summary>
        internal DBObject CloneDetached()
        {
            var copy = (DBObject)MemberwiseClone();
            copy.ObjectId = ObjectId.Null;
            copy.OwnerId = ObjectId.Null;
            copy.ExtensionDictionary = ObjectId.Null;
            return copy;
        }

        internal void SetOpenMode(OpenMode mode)
        {
            _openMode = mode;
        }

        public void UpgradeOpen()
        {
            _openMode = OpenMode.ForWrite;
        }

        public void DowngradeOpen()
        {
            _openMode = OpenMode.ForRead;
        }

        public void Erase() => Erase(true);

        public void Erase(bool erasing)
        {
            IsErased = erasing;
            Database?.MarkModified();
        }

        public void CreateExtensionDictionary()
        {
            if (ExtensionDictionary.IsNull && Database != null)
            {
                ExtensionDictionary = Database.AddObject(new DBDictionary(), ObjectId);
            }
        }

        public void Dispose()
        {
        }
    }
}
