// Stand-in for the CAD host's API (Autodesk.AutoCAD.DatabaseServices): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections.Generic;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>
    /// Opens objects and adds new ones. Objects added in a transaction that ends without Commit
    /// are removed again; other changes are made on the objects themselves and stay.
    /// </summary>
    public class Transaction : IDisposable
    {
        private readonly TransactionManager _manager;
        private readonly List<ObjectId> _added = new List<ObjectId>();
        private bool _done;

        internal Transaction(TransactionManager manager)
        {
            _manager = manager;
        }

        public TransactionManager TransactionManager => _manager;

        public DBObject GetObject(ObjectId id, OpenMode mode) => _manager.GetObject(id, mode, false);

        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased) => _manager.GetObject(id, mode, openErased);

        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased, bool forceOpenOnLockedLayer) => _manager.GetObject(id, mode, openErased);

        /// <summary>Registers an object that was appended in this transaction (add=false drops it again).</summary>
        public void AddNewlyCreatedDBObject(DBObject obj, bool add)
        {
            if (obj.ObjectId.IsNull)
            {
                return;
            }

            if (add)
            {
                _added.Add(obj.ObjectId);
            }
            else
            {
                obj.Database.RemoveObject(obj.ObjectId);
            }
        }

        public void Commit()
        {
            _added.Clear();
            End();
        }

        public void Abort()
        {
            foreach (ObjectId id in _added)
            {
                id.Database.Lookup(id)?.Erase();
            }

            _added.Clear();
            End();
        }

        public void Dispose()
        {
            if (!_done)
            {
                Abort();
            }
        }

        private void End()
        {
            _done = true;
            _manager.Close(this);
        }
    }
}
