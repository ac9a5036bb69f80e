// Stand-in for the CAD host's API (Autodesk.AutoCAD.DatabaseServices): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>A transaction of no one database: it opens each object in the database the id belongs to.</summary>
    public class OpenCloseTransaction : IDisposable
    {
        public DBObject GetObject(ObjectId id, OpenMode mode) => id.Database?.TransactionManager.GetObject(id, mode, false);

        public void Commit()
        {
        }

        public void Dispose()
        {
        }
    }
}
