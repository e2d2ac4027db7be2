/*
 * The saved state of one IDataPersister; subclasses carry the values.
 */
namespace CORE.SessionData
{
    public class Data
    {
    }
}
