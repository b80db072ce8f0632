/*
 * Turns stored answers into analysis items for the 90 days ending at a given date. Answers are
 * loaded once, when the provider is constructed. Load filters them by creation time and copies
 * each one's answer number, question id (zero when there is no question) and creation time.
 */
using Ixvirio.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melsalor
{
    public class DepressionAnalysisItemProvider
    {
        public enum FilterType
        {
            Day,
            Week
        }

        private IEnumerable<IDepressionAnalysisItem> items;
        private FilterType type;

        private readonly DateTime from;
        private readonly DateTime until;
        private readonly IEnumerable<Ixvirio.Model.Answer> _answers = Core.Context.Answer.Load();

        public DepressionAnalysisItemProvider(DateTime date, FilterType type)
        {
            this.items = new List<IDepressionAnalysisItem>();
            this.until = date;
            this.from = date.AddDays(-90);
            this.type = type;
        }

        public IEnumerable<IDepressionAnalysisItem> Load()
        {
            // The second test keeps answers made later on the same calendar day as until, compared
            // by short date string. For example, with until at 10:00, an answer at 18:00 that day
            // is still included.
            var answers = this._answers
                .Where(x => x.Created.Ticks >= from.Ticks &&
                            (x.Created.Ticks <= until.Ticks || x.Created.ToShortDateString().Equals(until.ToShortDateString())))
                .ToList();

            // When nothing matches, the previous result is returned, which is an empty list until
            // a load has found answers.
            if (answers.Count == 0)
            {
                return this.items;
            }

            var items = new List<IDepressionAnalysisItem>();
            foreach (Answer a in answers)
            {
                items.Add(new DepressionAnalysisItem { AnswerId = a.AnswerNum, QuestionId = a.Question?.Id ?? 0, Created = a.Created });
            }

            this.items = items;

            return this.items;
        }
    }
}
