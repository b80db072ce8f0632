/*
 * Persistence contract for questions: load all or by id, save, and delete everything.
 */
namespace Ixvirio.Persistence {
    using System.Collections.Generic;
    using Ixvirio.Model;

    public interface IContextQuestion {
        IEnumerable<Question> Load();

        Question Load(int id);

        Question Save(Question item);

        void DeleteAll();
    }
}
