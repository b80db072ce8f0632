/*
 * Read access to one AimEvaluation, looked up by its integer Id.
 */
using Ixvirio.Model;

namespace Ixvirio.Persistence
{
	public interface IAimEvaluationProvider
	{
		AimEvaluation Load(int Id);
	}        
}
