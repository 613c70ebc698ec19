/*
 * Stores each object as a JSON file named key plus .json under Application.persistentDataPath,
 * using Newtonsoft.Json in both directions. GetObject checks Has first, so a missing file reads as
 * null rather than throwing. SetObject creates the directory before writing and overwrites any
 * existing file.
 */
using System.IO;
using Acme.Cloud.DataService.Interfaces;
using Newtonsoft.Json;
using UnityEngine;

namespace Acme.Cloud.DataService.Controllers
{
    /// <summary>
    /// Хранит каждый объект в JSON-файле в Application.persistentDataPath.
    /// </summary>
    public class LocalDataService : IDataService
    {
        public T GetObject<T>(string key) where T : class
        {
            return Has(key) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(Path(key))) : null;
        }

        public void SetObject(string key, object value)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(Path(key), JsonConvert.SerializeObject(value));
        }

        public bool Has(string key)
        {
            return File.Exists(Path(key));
        }

        public void Delete(string key)
        {
            File.Delete(Path(key));
        }

        private static string Path(string key)
        {
            return System.IO.Path.Combine(Application.persistentDataPath, key + ".json");
        }
    }
}
