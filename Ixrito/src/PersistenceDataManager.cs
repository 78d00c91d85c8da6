/*
 * Binds the generic PersistenceManager to PersistentData as its stored record.
 */
using Ixrito.Persistence;




public class PersistenceDataManager : PersistenceManager<PersistentData>
{
}
