/*
 * Gives an object a string identifier; IHud extends it.
 */
namespace Acme.Codebase.Interfaces
{
    public interface IUid
    {
        string Uid { get; }
    }
}
