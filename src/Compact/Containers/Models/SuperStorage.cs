/*
 * Presents several IStorage collections as one storage by delegating to them in the order they
 * were added. Add keeps a flattened Cells array in step with the member list. Selected and Find
 * return the first non-null result from a member, while Clear, Listen, Unlisten and Fire are
 * forwarded to every member.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Things.Models;

namespace Containers.Models
{
    /// <summary>
    /// Объединенная коллекция ячеек.
    /// </summary>
    public class SuperStorage : IStorage
    {
        /// <summary>
        /// Коллекции ячеек, которые объединены в данный класс.
        /// </summary>
        private readonly List<IStorage> _containers = new();

        /// <summary>
        /// Делегаты-слушатели.
        /// </summary>
        private readonly List<Action> _listeners = new();

        public SuperStorage(string uid) => Uid = uid;

        public string Uid { get; private set; }

        public Cell[] Cells { get; private set; }

        public Cell Selected => _containers
            .Select(container => container.Selected)
            .FirstOrDefault(container => container != null);

        /// <summary>
        /// Sums the member lengths, so it is recomputed on every access.
        /// </summary>
        public int Length => _containers.Sum(container => container.Length);

        public void Add(IStorage storage)
        {
            if (storage != this)
            {
                // Nesting is refused, so members are never SuperStorage instances.
                if (storage is SuperStorage)
                    throw new Exception("Do not put any SuperContainer into SuperContainers!");

                _containers.Add(storage);
                if (Cells == null)
                {
                    // With one member, Cells is that member's own array rather than a copy, so
                    // both see the same cells.
                    Cells = _containers[0].Cells;
                }
                else
                {
                    // Each later add rebuilds the array, joining the members' cells in add order.
                    // For example, members of 3 and 4 cells give 7 entries, with indices 0–2 taken
                    // from the first member.
                    Cells = new Cell[Length];
                    int i = 0;
                    foreach (IStorage container in _containers)
                    {
                        foreach (Cell cell in container.Cells)
                        {
                            Cells[i] = cell;
                            i++;
                        }
                    }
                }
            }
            else
            {
                throw new Exception("Circular dependency.");
            }
        }

        public Cell Find(ThingType kind) => _containers
            .Select(container => container.Find(kind))
            .FirstOrDefault(cell => cell != null);

        public ThingType[] GetThingTypes()
        {
            List<ThingType> list = new();
            foreach (IStorage container in _containers)
            {
                // Types whose Uid is "None" are skipped, and a type held in several cells is
                // listed once per cell because nothing removes duplicates.
                IEnumerable<ThingType> types = container.Cells
                    .Where(cell => cell.Thing != null && cell.Thing.Uid.Uid != "None")
                    .Select(cell => cell.Thing.Uid);
                list.AddRange(types);
            }
            return list.ToArray();
        }

        public void Clear()
        {
            foreach (IStorage cont in _containers)
            {
                cont.Clear();
            }
        }

        public void Listen(Action callback)
        {
            foreach (IStorage cont in _containers)
            {
                cont.Listen(callback);
            }
        }

        public void Unlisten(Action callback)
        {
            foreach (IStorage cont in _containers)
            {
                cont.Unlisten(callback);
            }
        }

        public void Fire()
        {
            foreach (IStorage cont in _containers)
            {
                cont.Fire();
            }
        }
    }
}
