/*
 * Loads range-type descriptions, either unfiltered or filtered by a range-type id, and saves them
 * one at a time.
 */
using Ixvirio.Model;
using System.Collections.Generic;

namespace Ixvirio.Persistence
{
	public interface IContextAnswerRangeTypeDescription
	{
		IEnumerable<AnswerRangeTypeDescription> Load();
		IEnumerable<AnswerRangeTypeDescription> Load(int rangeTypeId);

		AnswerRangeTypeDescription Save(AnswerRangeTypeDescription item);
	}
}
