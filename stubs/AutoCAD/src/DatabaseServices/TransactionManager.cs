// Stand-in for the CAD host's API (Autodesk.AutoCAD.DatabaseServices): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections.Generic;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>Starts transactions on a database; they nest, the newest on top.</summary>
    public class TransactionManager
    {
        private readonly List<Transaction> _open = new List<Transaction>();

        internal TransactionManager(Database database)
        {
            Database = database;
        }

        internal Database Database { get; }

        public Transaction TopTransaction => _open.Count == 0 ? null : _open[_open.Count - 1];

        public int NumberOfActiveTransactions => _open.Count;

        public Transaction StartTransaction()
        {
            var transaction = new Transaction(this);
            _open.Add(transaction);
            return transaction;
        }

        public Transaction StartOpenCloseTransaction() => StartTransaction();

        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased)
        {
            DBObject obj = Database.Lookup(id);
            if (obj == null)
            {
                throw new Runtime.Exception(id.IsNull ? Runtime.ErrorStatus.NullObjectId : Runtime.ErrorStatus.WrongDatabase);
            }

            if (obj.IsErased && !openErased)
            {
                throw new Runtime.Exception(Runtime.ErrorStatus.WasErased);
            }

            obj.SetOpenMode(mode);
            if (mode == OpenMode.ForWrite)
            {
                Database.MarkModified();
            }

            return obj;
        }

        public void QueueForGraphicsFlush()
        {
        }

        internal void Close(Transaction transaction)
        {
            _open.Remove(transaction);
        }
    }
}
