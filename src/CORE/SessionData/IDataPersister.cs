/*
 * Contract for objects whose state is saved to and loaded from Data, configured by tag and
 * persistence type.
 */
namespace CORE.SessionData
{
    public interface IDataPersister
    {
        DataSettings GetDataSettings();

        void SetDataSettings(string dataTag, DataSettings.PersistenceType persistenceType);

        Data SaveData();

        void LoadData(Data data);
    }
}
