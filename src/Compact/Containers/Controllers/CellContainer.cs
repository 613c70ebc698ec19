/*
 * Edits one storage's cell array by index: putting, removing, swapping, merging stacks and marking
 * selection, with the item database supplying stack rules. Each method checks the index first,
 * changes cells, then calls Storage.Fire so listeners refresh. A false return means no cell was
 * changed.
 */
using System.Collections.Generic;
using Containers.Models;
using Things.Models;
using UnityEngine;
using Zenject;

namespace Containers.Controllers
{
    public class CellContainer : AbstractContainer
    {
        [Inject]
        public CellContainer(IStorage storage, Items database) : base(storage, database) { }

        /// <summary>
        /// Положить предмет в инвентарь
        /// </summary>
        /// <param name="index">Индекс в инвентаре</param>
        /// <param name="thing">Вещь</param>
        /// <param name="count">Количество</param>
        public bool Put(int index, ThingType thing, int count = 1)
        {
            // Rejects an out-of-range index, the None item and non-positive counts before touching
            // any cell.
            if (!Check(index) || thing == Item.None || count < 1)
            {
                return false;
            }

            var cell = Storage.Cells[index];
            // Items go only into an empty cell or one already holding the same thing.
            if (cell.IsEmpty() || cell.Thing.Is(thing))
            {
                var item = _database.Get(thing);
                if (item.Stackable)
                {
                    // The whole count must fit, or nothing is added: StackSize 10, quantity 8,
                    // count 3 gives 11 > 10, so the method returns false.
                    if (cell.Quantity + count <= item.StackSize)
                    {
                        cell.Put(item, count);
                        Storage.Fire();
                        return true;
                    }
                }
                else if (cell.IsEmpty() && count == 1)
                {
                    cell.Put(item, count);
                    Storage.Fire();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Найти первую свободную ячейку
        /// </summary>
        public int FindFirstEmpty()
        {
            int count = Storage.Cells.Length;
            // Stays -1 when every cell is occupied; -1 also fails Check, so passing it to Put
            // returns false.
            int index = -1;
            for (int i = 0; i < count; i++)
            {
                if (Storage.Cells[i].IsEmpty())
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// Взять предмет в инвентаре
        /// </summary>
        /// <param name="index">Индекс в инвентаре</param>
        /// <param name="thing">Вещь</param>
        /// <param name="count">Количество</param>
        public bool Remove(int index, ThingType thing, int count = 1)
        {
            if (!Check(index) || thing == Item.None || count < 1)
            {
                return false;
            }

            var cell = Storage.Cells[index];
            if (cell.IsEmpty() || !cell.Thing.Is(thing))
            {
                return false;
            }
            // The count is not compared with the cell's quantity here; Cell.Remove clears the cell
            // at zero and throws if the quantity would go negative.
            cell.Remove(count);
            Storage.Fire();
            return true;
        }

        /// <summary>
        /// Поменять местами две ячейки
        /// </summary>
        /// <param name="a">Индекс первой ячейки</param>
        /// <param name="other">Вторая ячейка</param>
        public bool Swap(int a, Cell other)
        {
            if (!Check(a))
            {
                return false;
            }

            var cell = Storage.Cells[a];
            // Swapping a cell with itself returns false, so no event fires.
            if (cell == other)
            {
                return false;
            }

            cell.Swap(other);
            Storage.Fire();
            return true;
        }

        /// <summary>
        /// Если ии и та же вещь, что и в другой ячейке - добавить. Иначе - заменить
        /// </summary>
        /// <param name="a">Индекс первой ячейки</param>
        /// <param name="other">Вторая ячейка</param>
        public bool SwapOrCombine(int a, Cell other)
        {
            if (!Check(a))
            {
                return false;
            }

            var cell = Storage.Cells[a];
            if (cell == other)
            {
                return false;
            }

            // Merging happens only when both cells hold the same stackable item; any other case,
            // including an empty cell, falls through to a plain swap.
            if (cell.Thing != null && other.Thing != null && other.Thing.Stackable && other.Thing.Is(cell.Thing.Uid))
            {
                // The whole stack fits, so it moves into this cell and the other cell is emptied.
                if (other.Quantity + cell.Quantity <= cell.Thing.StackSize)
                {
                    cell.Add(other.Quantity);
                    other.Reset();
                }
                else
                {
                    // Only the free room moves: StackSize 20, this cell 15, other 12 gives dif =
                    // min(5, 12) = 5, leaving 20 and 7. A full cell gives 0, so nothing moves but
                    // the method still returns true.
                    var dif = Mathf.Min(other.Thing.StackSize - cell.Quantity, other.Quantity);
                    if (dif > 0)
                    {
                        cell.Add(dif);
                        other.Remove(dif);
                    }
                }
                Storage.Fire();
                return true;
            }

            Storage.Cells[a].Swap(other);
            Storage.Fire();
            return true;
        }

        /// <summary>
        /// Отметить ячейку как выбранную
        /// </summary>
        /// <param name="index">Индекс ячейки</param>
        public void Select(int index)
        {
            if (Check(index))
            {
                // Other cells keep their flags, so several can be selected at once;
                // Storage.Selected returns the first one.
                Storage.Cells[index].Selected = true;
                Storage.Fire();
            }
        }

        /// <summary>
        /// Отметить ячейку как не выбранную
        /// </summary>
        /// <param name="index">Индекс ячейки</param>
        public void Deselect(int index)
        {
            if (Check(index))
            {
                Storage.Cells[index].Selected = false;
                Storage.Fire();
            }
        }

        private bool Check(int index)
        {
            // Valid indices are 0 through Length - 1.
            return index > -1 && index < Storage.Length;
        }

    }
}
