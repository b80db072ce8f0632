/*
 * Read access to Answers: a sequence of them, or a single one by id.
 */
using Ixvirio.Model;
using System.Collections.Generic;

namespace Ixvirio.Persistence
{
	public interface IAnswerProvider
	{
		IEnumerable<Answer> Load();
		Answer Load(int id);
	}
}
