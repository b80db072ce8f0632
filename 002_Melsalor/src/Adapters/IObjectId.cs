/*
 * Supplies the integer id that IViewCreator requires of its item type.
 */
namespace Melsalor.Adapters
{
    public interface IObjectId
    {
        int Id { get; }
    }
}
