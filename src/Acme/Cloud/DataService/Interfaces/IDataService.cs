/*
 * A store of objects by string key, each read back as the requested class type; LocalDataService
 * implements it with files.
 */
namespace Acme.Cloud.DataService.Interfaces
{
    public interface IDataService
    {
        T GetObject<T>(string key) where T : class;
        void SetObject(string key, object value);
        bool Has(string key);
        void Delete(string key);
    }
}
