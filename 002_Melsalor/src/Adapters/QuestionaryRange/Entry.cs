/*
 * Turns survey questions of answer type Range, each paired with an optional answer, into list
 * entries. An entry holds the question text, the survey headline, a label per range value and the
 * answered value. QuestionAnswer carries one pair, and the list Convert sends each pair through
 * the single Convert in order.
 */
using Ixvirio.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melsalor.Adapters.QuestionaryRange
{
    public class Entry : IObjectId
    {
        public class QuestionAnswer
        {
            public Question Question { get; private set; }
            public Answer Answer { get; private set; }
            public QuestionAnswer(Question question, Answer answer)
            {
                Question = question;
                Answer = answer;
            }
        }
        public int Id { get; set; }
        public string Headline { get; private set; }
        public string Question { get; private set; }
        public int? SelectedValue { get; set; }
        public Dictionary<int, string> RangeDescription { get; private set; }
        
        public static IEnumerable<Entry> Convert(IEnumerable<QuestionAnswer> items)
        {
            List<Entry> entries = new List<Entry>();
            foreach (var x in items)
            {
                entries.Add(Convert(x.Question, x.Answer));
            }

            return entries;
        }

        /// <summary>
        /// Any question whose answer type is not Range throws, so one such question aborts the
        /// whole list conversion.
        /// </summary>
        public static Entry Convert(Question item, Answer answer)
        {
            if (item.AnswerType.Type != AnswerType.Types.Range)
                throw new InvalidOperationException("answer type must be 'Range'.");

            var entry = new Entry();
            entry.Id = item.Id.Value;
            entry.Question = item.Text;
            // Every "..." is removed, so "How was today..." becomes "How was today".
            entry.Headline = item.Survey.Headline.Replace("...", "");
            // ToDictionary throws if two descriptions left after Distinct share a RangeValue.
            entry.RangeDescription = item.AnswerType.RangeType.Description.Distinct().ToDictionary(x => x.RangeValue, y => y.Bezeichnung);
            // With a null answer, SelectedValue stays null and no value shows as chosen.
            if (answer != null)
                entry.SelectedValue = answer.AnswerNum;
            return entry;
        }
    }
}
