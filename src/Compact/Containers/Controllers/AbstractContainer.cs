/*
 * Base for containers over an IStorage and the Items database. Selected returns the storage's
 * selected cell. Deselect clears every cell's flag, then calls Storage.Fire once after the loop,
 * not once per cell.
 */
using Containers.Models;
using Things.Models;

namespace Containers.Controllers
{
    public abstract class AbstractContainer
    {
        protected readonly Items _database;

        protected AbstractContainer(IStorage storage, Items database)
        {
            Storage = storage;
            _database = database;
        }

        public IStorage Storage { get; }

        /// <summary>
        /// Выбранная ячейка.
        /// </summary>
        public Cell Selected()
        {
            return Storage.Selected;
        }

        /// <summary>
        /// Снять выбор со всех ячеек.
        /// </summary>
        public void Deselect()
        {
            foreach (var cell in Storage.Cells)
            {
                cell.Selected = false;
            }
            Storage.Fire();
        }
    }
}
