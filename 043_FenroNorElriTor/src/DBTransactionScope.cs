using System;
using System.Data;

namespace FenroNor.ElriTor
{
    /// <summary>
    /// A database transaction as a using scope: committed by <see cref="Commit"/>, rolled back when
    /// disposed without it. The end callback tells the processor that the transaction is over.
    /// </summary>
    public class DBTransactionScope : IDBTransactionScope
    {
        private readonly IDbTransaction _transaction;
        private readonly Action _onEnd;
        private bool _committed;
        private bool _ended;

        public DBTransactionScope(IDbTransaction transaction, Action onEnd)
        {
            _transaction = transaction ?? throw new ArgumentNullException(nameof(transaction));
            _onEnd = onEnd;
        }

        public void Commit()
        {
            _transaction.Commit();
            _committed = true;
            End();
        }

        public void Dispose()
        {
            if (!_committed && !_ended)
            {
                try
                {
                    _transaction.Rollback();
                }
                finally
                {
                    End();
                }
            }

            _transaction.Dispose();
        }

        private void End()
        {
            if (_ended)
            {
                return;
            }

            _ended = true;
            _onEnd?.Invoke();
        }
    }
}
