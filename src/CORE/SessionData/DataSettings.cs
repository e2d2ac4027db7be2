/*
 * How an IDataPersister's state is kept: the tag its Data is stored under and whether it is read,
 * written, both or neither.
 */
namespace CORE.SessionData
{
    public class DataSettings
    {
        public enum PersistenceType
        {
            DoNotPersist,
            ReadOnly,
            WriteOnly,
            ReadWrite
        }

        public string dataTag;
        public PersistenceType persistenceType = PersistenceType.ReadWrite;
    }
}
