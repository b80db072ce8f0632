/*
 * Loads AnswerType records as a sequence or by id, saves one, or deletes all.
 */
using Ixvirio.Model;
using System.Collections.Generic;

namespace Ixvirio.Persistence
{
	public interface IContextAnswerType
	{
		IEnumerable<AnswerType> Load();
		AnswerType Load(int id);
		AnswerType Save(AnswerType item);
		void DeleteAll();
	}
}
