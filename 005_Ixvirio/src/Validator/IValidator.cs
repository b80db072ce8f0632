/*
 * Contravariant validation contract returning an Error for a given item.
 */
namespace Ixvirio.Validator
{
    public interface IValidator<in T>
    {
        Error Validate(T item);
    }
}
