/*
 * Pairs a survey with its list of questions.
 */
namespace Ixvirio.Questionary {
    using System.Collections.Generic;
    using Ixvirio.Model;
    public interface IQuestionary {
        Survey Survey { get; }
        List<Question> Questions { get; }
    }
}
