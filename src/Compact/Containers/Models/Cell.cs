using System;
using Things.Models;
using UnityEngine;

namespace Containers.Models
{
    /// <summary>
    /// Ячейка для хранения вещей.
    /// </summary>
    /// <remarks>
    /// Mutable.
    /// </remarks>
    [System.Serializable]
    public class Cell
    {
        /// <summary>
        /// Вещь в ячейке.
        /// </summary>
        [SerializeField]
        private Item                _thing;

        /// <summary>
        /// Количество вещи (unit).
        /// </summary>
        [SerializeField]
        private int                 _quantity;

        /// <summary>
        /// Выбрана ли эта ячейка.
        /// </summary>
        public bool                 Selected;

        /// <summary>
        /// Вещь в ячейке.
        /// </summary>
        public Item                 Thing => _thing;

        /// <summary>
        /// Количество (само значение)
        /// </summary>
        public int                  Quantity => _quantity;

        /// <summary>
        /// Положить в ячейку предмет.
        /// </summary>
        /// <param name="item">Вещь</param>
        /// <param name="count">Количество</param>
        public void                 Put(Item item, int count = 1)
        {
            _thing = item;
            Add(count);
        }

        /// <summary>
        /// Положить в ячейку предмет.
        /// </summary>
        /// <param name="item">Вещь</param>
        /// <param name="count">Количество</param>
        public void                 Set(Item item, int count = 1)
        {
            _thing = item;
            _quantity = count;
        }

        /// <summary>
        /// Содержатся ли такие вещи.
        /// </summary>
        /// <param name="thing">Вещь</param>
        public bool                 Contains(ThingType thing)
        {
            return _thing != null && _thing.Uid == thing;
        }

        public bool                 Contains(string thing)
        {
            return _thing != null && _thing.Uid.Uid == thing;
        }

        /// <summary>
        /// Пуста ли ячейка
        /// </summary>
        public bool                 IsEmpty()
        {
            return _thing == null;
        }

        /// <summary>
        /// Добавить вещь в ячейку.
        /// </summary>
        /// <param name="count">Количество. В штуках (unit)</param>
        /// <exception cref="Exception">Ошибка, если положить предметов 0 или меньше</exception>
        public void                 Add(int count = 1)
        {
            if (count < 1)
            {
                throw new Exception("Count can't be smaller than 1");
            }
            _quantity += count;
        }

        /// <summary>
        /// Добавить вещ, но так, что бы инвентарь не перезаписался при переполнении
        /// </summary>
        /// <param name="count">Количество. В штуках (unit)</param>
        /// <exception cref="Exception">Ошибка, если положить предметов 0 или меньше</exception>
        public void                 SafeAdd(int count)
        {
            if (count < 1)
            {
                throw new Exception("Count can't be smaller than 1");
            }

            int dif = Quantity + count;
            if (dif > _thing.StackSize)
            {
                _quantity = _thing.StackSize;
            }
            else
            {
                _quantity = dif;
            }
        }

        /// <summary>
        /// Вычесть вещи из ячейки.
        /// </summary>
        /// <param name="count">Количество. В штуках (unit)</param>
        /// <exception cref="Exception">Ошибка, если не хватает вещи в ячейке</exception>
        public void                 Remove(int count)
        {
            count = Mathf.Abs(count);
            _quantity -= count;
            if (_quantity == 0)
            {
                Reset();
            }
            else if (_quantity < 0)
            {
                throw new Exception(
                    string.Format("Not enough of items" + Quantity + "/" + count));
            }
        }

        /// <summary>
        /// Очищает состояние ячейки
        /// </summary>
        public void                 Reset()
        {
            _thing = null;
            _quantity = 0;
            Selected = false;
        }

        /// <summary>
        /// Копирование состояния предмета из другой ячейки.
        /// </summary>
        /// <param name="other">Другая ячейка</param>
        public void                 CopyFrom(Cell other)
        {
            _thing = other._thing;
            _quantity = other._quantity;
            Selected = other.Selected;
        }

        /// <summary>
        /// Обмен содержимым ячеек.
        /// </summary>
        /// <param name="other">Другая ячейка</param>
        public void Swap(Cell other)
        {
            var a = other._thing;
            var b = other._quantity;

            other._thing = _thing;
            other._quantity = _quantity;

            _thing = a;
            _quantity = b;

            Selected = false;
            other.Selected = false;
        }
    }
}
