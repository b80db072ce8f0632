/*
 * Clone takes a source and a destination model and returns a model of the same type.
 */
namespace Ixvirio.Model.Util
{
	public interface IModelCloner<TModel>
	{
		TModel Clone(TModel source, TModel destination);
	}
}
