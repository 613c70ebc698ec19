/*
 * Reads the player's save from IDataService under key Player.Data. With LocalDataService that is
 * Player.Data.json under persistentDataPath, and a missing file gives null, as it does on a fresh
 * data path.
 */
using Acme.Cloud.DataService.Interfaces;
using Save.Models;

namespace Survival.Controllers
{
    public class PlayerManager
    {
        private readonly IDataService _dataService;

        public PlayerManager(IDataService dataService)
        {
            _dataService = dataService;
        }

        /// <summary>
        /// Сохранение игрока, null для игры без сохранения.
        /// </summary>
        public PlayerJson GetPlayerJson()
        {
            return _dataService.GetObject<PlayerJson>("Player.Data");
        }
    }
}
