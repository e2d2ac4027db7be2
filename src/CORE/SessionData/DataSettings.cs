/*
 * How an IDataPersister's state is kept: the persistence type it is set to with its data tag.
 */
namespace CORE.SessionData
{
    public class DataSettings
    {
        public enum PersistenceType
        {
        }
    }
}
