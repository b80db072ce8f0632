/*
 * Loads AnswerRangeType records as a sequence or by id, saves one, and deletes all.
 */
using Ixvirio.Model;
using System.Collections.Generic;

namespace Ixvirio.Persistence
{
	public interface IContextAnswerRangeType
	{
		IEnumerable<AnswerRangeType> Load();
		AnswerRangeType Load(int id);
		AnswerRangeType Save(AnswerRangeType item);
		
		void DeleteAll();
	}
}
