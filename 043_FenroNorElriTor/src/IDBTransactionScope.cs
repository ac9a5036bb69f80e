/*
 * A disposable scope whose only added operation is an explicit Commit.
 */
namespace FenroNor.ElriTor
{
   public interface IDBTransactionScope : System.IDisposable
   {
      void Commit();
   }
}
