/*
 * Links a question id to an optional answer id, which may be null, and a creation time.
 */
using System;

namespace Melsalor
{
    public interface IDepressionAnalysisItem
    {
        int? AnswerId { get; set; }

        DateTime Created { get; set; }

        int QuestionId { get; set; }
    }
}
