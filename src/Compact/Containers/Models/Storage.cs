using System;
using System.Collections.Generic;
using System.Linq;
using Things.Models;
using UnityEngine;

namespace Containers.Models
{
    /// <summary>
    /// Коллекция ячеек.
    /// </summary>
    /// <remarks>
    /// Mutable.
    /// </remarks>
    [Serializable]
    public class Storage : IStorage
    {
        // Этот ключ больше не используется для сохранения/загрузки данных.
        private readonly string _saveKey;

        /// <summary>
        /// Делегаты-слушатели.
        /// </summary>
        private readonly List<Action> _listeners = new();

        /// <summary>
        /// Настройки для создания хранилища/контейнера.
        /// </summary>
        [Serializable]
        public class Settings
        {
            /// <summary>
            /// Идентификатор контейнера и его хранилища.
            /// </summary>
            public string Uid;
            
            /// <summary>
            /// Размер контейнера.
            /// </summary>
            public int Size;
        }

        /// <summary>
        /// Создание коллекции ячеек. Идентификатор хранилища совпадает
        /// с идентификатором контейнера.
        /// </summary>
        /// <param name="settings">Настройки</param>
        public Storage(Settings settings)
        {
            Uid = settings.Uid;

            _saveKey = "Container[" + settings.Uid + "].DataRaft";
            Cells = new Cell[settings.Size];
            for (var i = 0; i < settings.Size; i++)
            {
                Cells[i] = new Cell();
            }
        }

        /// <summary>
        /// Идентификатор хранилища.
        /// </summary>
        public string Uid { get; private set; }

        /// <summary>
        /// Ячейки.
        /// </summary>
        public Cell[] Cells { get; private set; }

        /// <summary>
        /// Выбранная ячейка.
        /// </summary>
        public Cell Selected
        {
            get
            {
                // Returns the first selected cell, or null if none is selected. If several cells
                // are flagged, only the lowest index is reported.
                for (int i = 0; i < Cells.Length; i++)
                {
                    if (Cells[i].Selected)
                    {
                        return Cells[i];
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Длина
        /// </summary>
        public int Length => Cells.Length;

        /// <summary>
        /// Найти ячейку
        /// </summary>
        /// <param name="kind">Вещь</param>
        public Cell Find(ThingType kind)
        {
            // Returns the first cell holding this kind, or null. Empty cells are skipped through
            // the Thing null check.
            for (int p = 0; p < Cells.Length; p++)
            {
                if (Cells[p].Thing != null && Cells[p].Thing.Uid == kind)
                {
                    return Cells[p];
                }
            }
            return null;
        }

        /// <summary>
        /// Очистка ячеек хранилища.
        /// </summary>
        public void Clear()
        {
            for (int s = 0; s < Cells.Length; s++)
            {
                Cells[s].Reset();
            }
        }

        /// <summary>
        /// Передача слушателя.
        /// </summary>
        /// <param name="callback">Слушатель</param>
        public void Listen(Action callback)
        {
            // Adding the same delegate twice has no effect, so one Fire calls each listener
            // exactly once.
            if (!_listeners.Contains(callback))
            {
                _listeners.Add(callback);
            }
        }

        /// <summary>
        /// Удаление слушателя.
        /// </summary>
        /// <param name="callback">Слушатель</param>
        public void Unlisten(Action callback)
        {
            if (_listeners.Contains(callback))
            {
                _listeners.Remove(callback);
            }
        }

        /// <summary>
        /// Оповещение слушателей.
        /// </summary>
        public void Fire()
        {
            // Listeners must not call Listen or Unlisten while Fire runs. Changing _listeners
            // during the foreach throws InvalidOperationException.
            foreach (var action in _listeners)
            {
                action.Invoke();
            }
        }
    }

    /// <summary>
    /// Сохранение состояния ячеек одного устройства.
    /// </summary>
    [System.Serializable]
    public class StorageJson
    {
        /// <summary>
        /// Идентификатор для Memento.
        /// </summary>
        public string                   U;

        /// <summary>
        /// Состояние ячеек.
        /// </summary>
        public CellData[]               C;

        /// <summary>
        /// Конструктор для сохранения состояния коллекции ячеек по состоянию коллекции ячеек устройства.
        /// </summary>
        /// <param name="uid">Идентификатор Memento</param>
        /// <param name="length">Длина</param>
        public StorageJson(string uid, int length) {
            U = uid;
            // All entries are null until filled in.
            C = new CellData[length];
        }
    }

    /// <summary>
    /// Сохранение состояния ячейки.
    /// </summary>
    [System.Serializable]
    public class CellData
    {
        /// <summary>
        /// Идентификатор вещи ячейки
        /// </summary>
        public string U;

        /// <summary>
        /// Количество вещей в ячейке
        /// </summary>
        public int Q;

        public CellData CopyFrom(Cell cell)
        {
            try
            {
                // Fields are only set for cells with a positive quantity, so an empty cell yields
                // U left unset and Q 0.
                if (cell.Quantity > 0)
                {
                    U = cell.Thing.Uid.Uid;
                    Q = cell.Quantity;
                }
                return this;
            }
            catch (NullReferenceException)
            {
                Debug.LogError("[CellData.CopyFrom] Null");
                return this;
            }
        }

        public static CellData Create(Cell cell) => new CellData().CopyFrom(cell);
        public static CellData Create(Ingredient ingredient) =>
            new CellData
            {
                U = ingredient.Thing.Uid,
                Q = ingredient.Amount,
            };
    }

    /// <summary>
    /// Коллекция ячеек
    /// </summary>
    [System.Serializable]
    public class CellsData
    {
        /// <summary>
        /// Коллекция описаний состояний ячеек
        /// </summary>
        public List<CellData> Cells = new List<CellData>();

        public CellsData() { }

        public CellsData(CellData[] data)
        {
            Cells.AddRange(data);
        }

        public CellsData(Ingredient[] data)
        {
            // One CellData per ingredient, in the same order.
            for (int i = 0; i < data.Length; i++)
            {
                Cells.Add(new CellData()
                {
                    U = data[i].Thing.Uid,
                    Q = data[i].Amount,
                });
            }
        }

        /// <summary>
        /// Конкатенация с другой коллекцией состояний ячеек.
        /// </summary>
        public void AddRange(CellData[] cells)
        {
            Cells.AddRange(cells);
        }
    }
}
