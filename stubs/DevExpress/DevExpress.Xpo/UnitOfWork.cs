// Stand-in for DevExpress XPO: a session whose object changes are written on CommitChanges.
namespace DevExpress.Xpo
{
    public class UnitOfWork : Session
    {
        public UnitOfWork(string connectionString)
            : base(connectionString)
        {
        }

        /// <summary>
        /// Inserts new objects (filling an identity key), updates changed ones and deletes
        /// deleted ones.
        /// </summary>
        public virtual void CommitChanges()
        {
            CommitPendingObjects();
        }
    }
}
