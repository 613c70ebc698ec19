/*
 * Read-only contract for an entry: an item uid and its count.
 */
namespace Things.Models
{
    public interface IItemEntry
    {
        string Uid { get; }
        int Count { get; }
    }
}
