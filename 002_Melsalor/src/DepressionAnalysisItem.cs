/*
 * Plain data holder pairing an answer value and question id with its creation time.
 */
using System;

namespace Melsalor
{
    public class DepressionAnalysisItem : IDepressionAnalysisItem
    {
        public int? AnswerId { get; set; }
        public int QuestionId { get; set; }
        public DateTime Created { get; set; }
    }
}
