using System;
using System.Linq;
using UnityEngine;
using Zenject;
using Containers.Models;
using Acme.Codebase;
using Things.Models;

namespace Containers.Controllers
{
    /// <summary>
    /// Контейнер, ячейки которого объединяются в стопки.
    /// </summary>
    public class StackContainer : AbstractContainer
    {
        [Inject]
        public StackContainer(IStorage storage, Items database) : base(storage, database)
        {
        }

        /// <summary>
        /// Положить объект в контейнер
        /// </summary>
        /// <param name="value">Объект</param>
        /// <param name="count">Количество. В штуках (unit)</param>
        public bool Put(ThingType value, int count = 1)
        {
            // Space is checked first, so a failed put leaves every cell unchanged.
            if (value.Is(Item.None) || count < 1 || !IsEnoughSpace(value, count)) return false;

            var item = _database.Get(value);
            if (item == null)
            {
                Debug.Log("[StackContainer] pick: " + value.Uid);
            }

            var size = item.StackSize; // Сколько может поместиться в 1 ячейку

            // Example with StackSize 10: cells holding 7 and 4 of the same thing, plus a put of 6,
            // fill the first cell to 10 and the second to 7.
            if (item.Stackable)
            {
                // -- Добавление только в доступные ячейки.
                foreach (var cell in Storage.Cells)
                {
                    // Skips cells that are full or that hold something else.
                    if (cell.Quantity >= size || !cell.Contains(value)) continue;
                    if (cell.Quantity + count <= size)
                    {
                        cell.Add(count);
                        Storage.Fire(); // Отправить событие об изменении
                        return true;
                    }
                    var dif = size - cell.Quantity;
                    cell.Add(dif);
                    count -= dif;
                }
            }

            // - Добавление в первые свободные ячейки.
            foreach (var free in Storage.Cells)
            {
                // Non-stackable things and leftovers go into empty cells in order; 25 units with
                // StackSize 10 fill three cells as 10, 10 and 5.
                if (!free.IsEmpty()) continue;
                if (count > size)
                {
                    count -= size;
                    free.Put(item, size);
                }
                else
                {
                    free.Put(item, count);
                    Storage.Fire();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Проверка достаточно ли места в инвентаре для добавления определенного
        /// количества предметов, без действительного помещения этих предметов
        /// </summary>
        /// <param name="value">Объект</param>
        /// <param name="count">Количество. В штуках (unit)</param>
        public bool IsEnoughSpace(ThingType value, int count = 1)
        {
            if (value.Is(Item.None) || count < 1) return false;

            var item = _database.Get(value);
            if (item == null)
            {
                Debug.Log("[StackContainer] pick: " + value.Uid);
            }

            var size = item.StackSize; // Сколько может поместиться в 1 ячейку

            // Runs the same steps as Put without changing any cell. Both must stay in step, or Put
            // could change cells and then still return false.
            if (item.Stackable)
            {
                // -- Добавление только в доступные ячейки.
                foreach (var cell in Storage.Cells)
                {
                    if (cell.Quantity >= size || !cell.Contains(value)) continue;
                    if (cell.Quantity + count <= size)
                    {
                        return true;
                    }
                    count -= size - cell.Quantity;
                }
            }

            // - Добавление в первые свободные ячейки.
            foreach (var free in Storage.Cells)
            {
                if (!free.IsEmpty()) continue;
                if (count > size)
                {
                    count -= size;
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Первая вещь в контейнере.
        /// </summary>
        public Item Head()
        {
            // Follows cell order and returns null when every cell is empty.
            return Storage.Cells.Where(t => !t.IsEmpty()).Select(t => t.Thing).FirstOrDefault();
        }

        /// <summary>
        /// Отметить ячейки с вещью как выбранные.
        /// </summary>
        /// <param name="value">Вещь</param>
        public void Select(ThingType value)
        {
            var added = false;
            // None, or a thing no cell holds, throws. Otherwise each cell ends up selected exactly
            // when it holds the thing.
            if (!value.Is(Item.None))
            {
                foreach (var cell in Storage.Cells)
                {
                    if (cell.Contains(value))
                    {
                        cell.Selected = true;
                        added = true;
                    }
                    else cell.Selected = false;
                }
            }

            if (!added)
            {
                throw new Exception(string.Format("No item of \"{0}\" kind in inventory!", value));
            }

            // Отправка события об изменении.
            Storage.Fire();
        }

        /// <summary>
        /// Количество вещей в контейнере
        /// </summary>
        /// <param name="value">Вещь</param>
        public int Count(ThingType value)
        {
            // Sums quantities over every cell holding the thing; None counts as 0.
            return value.Is(Item.None)
                ? 0
                : (from t in Storage.Cells where t.Contains(value) select t.Quantity).Sum();
        }

        /// <summary>
        /// Удалить вещь из контейнера
        /// </summary>
        /// <param name="value">Вещь</param>
        public bool Remove(ThingType value)
        {
            if (value.Is(Item.None))
            {
                return false;
            }

            foreach (var cell in Storage.Cells)
            {
                if (cell.Contains(value))
                {
                    // Takes one unit from the first matching cell only.
                    cell.Remove(1);
                    Storage.Fire(); // Отправить событие об изменении
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Вычесть определенное количество вещей из контейнера
        /// </summary>
        /// <param name="value">Вещь</param>
        /// <param name="count">Количество</param>
        public bool Remove(ThingType value, int count)
        {
            // A request above the total fails before any cell changes.
            if (value.Is(Item.None) || Count(value) < count)
            {
                return false;
            }

            // Drains matching cells in order; cells of 3 and 5 with a removal of 6 leave the first
            // empty and 2 in the second.
            foreach (var cell in Storage.Cells)
            {
                if (cell.Contains(value))
                {
                    var item = cell.Quantity;
                    if (item >= count)
                    {
                        cell.Remove(count);
                        Storage.Fire();
                        return true;
                    }
                    cell.Remove(item);
                    count -= item;
                }
            }

            Deselect();
            return true;
        }
    }
}
