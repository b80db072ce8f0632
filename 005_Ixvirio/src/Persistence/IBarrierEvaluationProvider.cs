/*
 * Read access to one BarrierEvaluation, looked up by its integer Id.
 */
using Ixvirio.Model;

namespace Ixvirio.Persistence
{
	public interface IBarrierEvaluationProvider
	{
		BarrierEvaluation Load(int Id);
	}        
}
