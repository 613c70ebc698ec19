using System;
using System.Collections.Generic;
using Acme.Cloud.DataService.Controllers;
using Acme.Cloud.DataService.Interfaces;
using Containers.Models;
using Save.Models;
using Survival.Models;
using Things.Models;
using UnityEngine;
using Zenject;
using Storage = Containers.Models.Storage;

namespace Containers.Controllers
{
    /// <summary>
    /// Keeps one IStorage per uid for the session, so every controller built for the same uid
    /// shares the same cells. Save and Load serialize exactly this registry.
    /// </summary>
    public class ContainersFactory
    {
        /// <summary>
        /// Модели всех контейнеров в игре.
        /// </summary>
        private readonly Dictionary<string, IStorage> _containers = new();

        /// <summary>
        /// Записи в игре.
        /// </summary>
        private readonly Dictionary<string, LongEntry> _entries = new();

        /// <summary>
        /// База данных игровых вещей.
        /// </summary>
        private readonly Items _database;

        /// <summary>
        /// Сервис для работы с сохранением и загрузкой
        /// файлов в различные хранилища данных.
        /// </summary>
        private readonly IDataService _service;

        /// <summary>
        /// Фабрика контейнеров готового инвентаря.
        /// </summary>
        /// <param name="database">База данных игровых вещей</param>
        /// <param name="service">Сервис для работы с сейвами</param>
        public ContainersFactory(Items database, IDataService service)
        {
            _database = database;
            _service = service;
        }

        /// <summary>
        /// Указывает, имеются ли в хранилище данные, использовавшиеся до перехода на новую версию.
        /// </summary>
        private bool _hasOldContainers => _service.Has("ListOfAllContainers");

        /// <summary>
        /// Получить или создать контейнер по его настройкам.
        /// </summary>
        /// <param name="settings">Настройки контейнера</param>
        /// <returns>Контейнер</returns>
        public IStorage Container(Storage.Settings settings)
        {
            // This overload never resizes: an existing container is returned even if settings.Size
            // differs.
            if (!_containers.ContainsKey(settings.Uid))
            {
                _containers[settings.Uid] = new Storage(settings);
            }
            return _containers[settings.Uid];
        }

        /// <summary>
        /// Получить или создать контейнер по его уникальному идентификатору и размеру.
        /// !!!ВНИМАНИЕ!!!
        /// Этот метод не рекомендуется использовать в местах, где совмещается логика инвентаря И УСТРОЙСТВА,
        /// например в печках, генераторах и тд, в связи с тем, что при увеличении размера этих контейнеров,
        /// игрок будет терять все предметы, что ранее лежали в печке. Размер должен быть фиксированным.
        /// </summary>
        /// <param name="uid">Уникальный идентификатор контейнера</param>
        /// <param name="length">Размер контейнера</param>
        /// <returns>Контейнер</returns>
        public IStorage Container(string uid, int length)
        {
            if (!_containers.ContainsKey(uid))
            {
                _containers[uid] = new Storage(new Storage.Settings
                    { Size = length, Uid = uid });
            }
            // On a length mismatch the container is replaced by a new, empty one and its items are
            // lost. Anyone still holding the old instance keeps it, but only the new one is saved.
            if (_containers[uid].Cells.Length != length)
            {
                _containers[uid] = new Storage(new Storage.Settings
                    { Size = length, Uid = uid });
            }
            return _containers[uid];
        }

        /// <summary>
        /// Создание объекта для отображения контейнера.
        /// </summary>
        /// <param name="settings">Настройки контейнера</param>
        /// <returns>Контейнер</returns>
        public CellContainer Cell(Storage.Settings settings)
        {
            return new CellContainer(Container(settings), _database);
        }

        /// <summary>
        /// Создание объекта для отображения контейнера.
        /// </summary>
        /// <param name="container">Контейнер</param>
        /// <returns>Контейнер</returns>
        public CellContainer Cell(IStorage container)
        {
            return new CellContainer(container, _database);
        }

        /// <summary>
        /// Создание объекта для отображения контейнера.
        /// </summary>
        /// <param name="settings">Настройки контейнера</param>
        /// <returns>Контейнер</returns>
        public StackContainer Stack(Storage.Settings settings)
        {
            return new StackContainer(Container(settings), _database);
        }

        /// <summary>
        /// Создание объекта для отображения контейнера.
        /// </summary>
        /// <param name="storage">Контейнер</param>
        /// <returns>Контейнер</returns>
        public StackContainer Stack(Storage storage)
        {
            return new StackContainer(storage, _database);
        }

        /// <summary>
        /// Создание объекта хранения значения.
        /// </summary>
        public LongEntry Entry(string uid, LongEntry entry)
        {
            // The stored entry always wins, and the argument only seeds the first call. Its values
            // are copied into a new object, so the caller's instance is never the one registered.
            if (_entries.ContainsKey(uid))
            {
                return _entries[uid];
            }

            var value = new LongEntry
            {
                Key = entry.Key,
                Value = entry.Value
            };
            _entries[uid] = value;
            return value;
        }

        /// <summary>
        /// Создает единое хранилище основного инвентаря (списки ячеек объединены)
        /// </summary>
        /// <param name="a">Настройки основного инвентаря игрока</param>
        /// <param name="b">Настройки быстрого доступа</param>
        public StackContainer SuperStack(Storage.Settings a, Storage.Settings b)
        {
            return SuperStack(Container(a), Container(b));
        }

        /// <summary>
        /// Создает единое хранилище быстрого доступа (списки ячеек объединены)
        /// </summary>
        /// <param name="a">Настройки основного инвентаря игрока</param>
        /// <param name="b">Настройки быстрого доступа</param>
        public CellContainer SuperCell(Storage.Settings a, Storage.Settings b)
        {
            return SuperCell(Container(a), Container(b));
        }

        /// <summary>
        /// Создает единое хранилище основного инвентаря (списки ячеек объединены)
        /// </summary>
        /// <param name="storages">Настройки хранилищ</param>
        public CellContainer MultyCell(params Storage.Settings[] storages)
        {
            var list = new List<IStorage>();

            foreach (var setting in storages)
            {
                list.Add(Container(setting));
            }

            return MultyCell(list);
        }

        /// <summary>
        /// Создает единое хранилище основного инвентаря (списки ячеек объединены)
        /// </summary>
        /// <param name="a">Основной инвентарь игрока</param>
        /// <param name="b">Быстрый доступ</param>
        public StackContainer SuperStack(IStorage a, IStorage b)
        {
            // Combined storages are not registered in _containers, so they are never saved
            // themselves; only the storages they wrap are. The random suffix only varies the uid.
            var storage = new SuperStorage($"SuperStackContainer{UnityEngine.Random.Range(0, 1000000)}");
            storage.Add(a);
            storage.Add(b);
            return new StackContainer(storage, _database);
        }

        /// <summary>
        /// Создает единое хранилище быстрого доступа (списки ячеек объединены)
        /// </summary>
        /// <param name="a">Основной инвентарь игрока</param>
        /// <param name="b">Быстрый доступ</param>
        public CellContainer SuperCell(IStorage a, IStorage b)
        {
            var storage = new SuperStorage($"SuperCellContainer{UnityEngine.Random.Range(0, 1000000)}");
            storage.Add(a);
            storage.Add(b);
            return new CellContainer(storage, _database);
        }

        /// <summary>
        /// Создает единое хранилище основного инвентаря (списки ячеек объединены)
        /// </summary>
        /// <param name="storages">Хранилища</param>
        public CellContainer MultyCell(List<IStorage> storages)
        {
            var storage = new SuperStorage($"MultyCellContainer{UnityEngine.Random.Range(0, 1000000)}");

            foreach (var strg in storages)
            {
                storage.Add(strg);
            }

            return new CellContainer(storage, _database);
        }

        /// <summary>
        /// Загрузить данные об устройстве
        /// </summary>
        public void Load(PlayerJson playerJson)
        {
            // Контейнеры.
            if (playerJson.Containers != null)
            {
                foreach (var storage in playerJson.Containers)
                {
                    // The uid is renamed before lookup so that old save ids land in the current
                    // containers.
                    storage.U = RenameOldContainer(storage);
                    // Size comes from the save data, so an already registered container of a
                    // different length is replaced here.
                    var container = Container(storage.U, storage.C.Length);
                    for (var j = 0; j < container.Cells.Length; j++)
                    {
                        var cell = storage.C[j];
                        if (cell.U != string.Empty)
                        {
                            container.Cells[j].Set(_database.Get(cell.U), cell.Q);
                        }
                    }
                    // Listeners are notified once per container, after all its cells are filled.
                    container.Fire();
                }
            }
            // Записи.
            if (playerJson.Entries != null)
            {
                // Entries are replaced wholesale. UidEntries[i] is the key for Entries[i].
                _entries.Clear();
                for (var i = 0; i < playerJson.Entries.Length; i++)
                {
                    _entries.Add(playerJson.UidEntries[i], playerJson.Entries[i]);
                }
            }
        }

        /// <summary>
        /// Обеспечение совместимости с версией игры, в которой уже были контейнеры с уже занятыми ими ID.
        /// </summary>
        private string RenameOldContainer(StorageJson storage)
        {
            var uid = storage.U;
            var splited = uid.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            // Only the first dot-separated part is checked. For example, "ChestNormal.12" becomes
            // "Input.12", while any other uid is returned unchanged.
            if (splited.Length > 0 && splited[0] == "ChestNormal")
            {
                uid = "Input." + splited[1];
            }
            return uid;
        }

        /// <summary>
        /// Сохранить данные о контейнерах и записях
        /// </summary>
        /// <param name="playerJson">Объект сохранения</param>
        public void Save(PlayerJson playerJson)
        {
            var i = 0;

            // Удаление данных, что остались с прошлых сейвов.
            if (_hasOldContainers)
            {
                // The old key is deleted on the first save after it is found, so it does not
                // linger alongside the new format.
                _service.Delete("ListOfAllContainers");
            }

            // Контейнеры.
            playerJson.Containers = new List<StorageJson>();
            foreach (var pair in _containers)
            {
                var container = new StorageJson(pair.Key, pair.Value.Length);
                for (var j = 0; j < pair.Value.Cells.Length; j++)
                {
                    var cell = pair.Value.Cells[j];
                    container.C[j] = CellData.Create(cell);
                }
                playerJson.Containers.Add(container);
            }
            // Записи.
            playerJson.UidEntries = new string[_entries.Count];
            playerJson.Entries = new LongEntry[_entries.Count];
            foreach (var pair in _entries)
            {
                playerJson.UidEntries[i] = pair.Key;
                playerJson.Entries[i] = pair.Value;
                i++;
            }
        }

        /// <summary>
        /// Очистить состояние хранилищ
        /// </summary>
        public void RemoveAllContainers()
        {
            // Contents are cleared but registrations stay: containers keep their size and uid, and
            // entries are zeroed, not removed.
            foreach (var storage in _containers.Values)
            {
                storage.Clear();
            }
            foreach (var entry in _entries.Values)
            {
                entry.Value = 0;
            }
        }

        /// <summary>
        /// Удаляет сохраненный контейнер.
        /// </summary>
        /// <param name="storageUid">Uid контейнера, который нужно удалить</param>
        /// <returns>Был ли удален контейнер</returns>
        public bool RemoveContainer(string storageUid)
        {
            // This only drops the container from the registry. It is left out of the next Save,
            // and the next Container call for this uid creates an empty one.
            return _containers.Remove(storageUid);
        }

        public class Uids
        {
            public List<string> List = new List<string>();
        }
    }

}
