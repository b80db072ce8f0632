/*
 * Extends answer reading with creating an Answer for a Question, saving, and deleting one, several
 * or all.
 */
using Ixvirio.Model;
using Ixvirio.Source.Android.Source.Persistence;
using System.Collections.Generic;

namespace Ixvirio.Persistence
{
	public interface IContextAnswer : IAnswerProvider, IUserUpdater
	{
		Answer New(Question question);
		Answer Save(Answer item);
		void Delete(Answer item);
		void Delete(IEnumerable<Answer> items);
		void DeleteAll();
	}
}
