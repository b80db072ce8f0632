/*
 * Defines the shared answer vocabulary that questionnaires look answer types up in: one 0–3 range,
 * four labels for its values, and range, number and text answer types. The constructor fills the
 * three lists in a fixed order, each through General.CreateOrLoadObjects, so entries already in
 * storage with the same Bezeichnung take the place of the built ones. GetAnswerType then searches
 * the reconciled AnswerTypes list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixvirio.Model;
using Ixvirio.Persistence.Sqlite.Proxy;
using Ixvirio.Questionary;

namespace Ixvirio.Questionary
{
    public class BaseContent
    {
        #region Properties
        public List<AnswerType> AnswerTypes { get; private set; }
        public List<AnswerRangeType> Range { get; private set; }
        public List<AnswerRangeTypeDescription> RangeDescription { get; private set; }

        /// <summary>
        /// The owning questionary, whose AnswerRange, RangeDescription and AnswerType stores are
        /// used to load and save the lists.
        /// </summary>
        private BaseQuestionary bQuestionary;
        #endregion

        #region CTor
        public BaseContent(BaseQuestionary questionary)
        {
            bQuestionary = questionary;
            // SetRanges must come first: the range descriptions read Range[0].Id and the range
            // answer type refers to Range[0].
            SetRanges();
            SetRangeDescriptions();
            SetAnswerTypes();
        }
        #endregion

        #region private Methods

        #region Set Ranges
        private void SetRanges()
        {
            // The range is built as a ProxyAnswerRangeType bound to the questionary's
            // RangeDescription store rather than as a plain AnswerRangeType.
            Range = new List<AnswerRangeType>
                        {
                            //0 assigment not at all, several days, more than half of the days, nearly every day
                            new ProxyAnswerRangeType(bQuestionary.RangeDescription)
                                {
                                    // Min 0 and Max 3 give four values, matching the four
                                    // descriptions with RangeValue 0 to 3 below.
                                    Min = 0,
                                    Max = 3,
                                    Bezeichnung = "Selten bis oft, wöchtenlich."
                                }
                        };

            // Matched by Bezeichnung; a stored range with this label replaces the built one,
            // keeping its own Min and Max.
            Range = General.CreateOrLoadObjects<AnswerRangeType>(Range, "Bezeichnung", () => bQuestionary.AnswerRange.Load(),
                                                                       item => bQuestionary.AnswerRange.Save(item));
        }
        #endregion

        #region Set RangeDescriptions
        private void SetRangeDescriptions()
        {
            RangeDescription = new List<AnswerRangeTypeDescription>
                                   {
                                       //0 assigment not at all, several days, more than half of the days, nearly every day
                                       new AnswerRangeTypeDescription
                                           {
                                               // Nullable .Value throws InvalidOperationException
                                               // unless the first range has an Id at this point.
                                               IdRangeType = Range[0].Id.Value,
                                               RangeValue = 0,
                                               Bezeichnung = "Überhaupt nicht"
                                           },
                                       new AnswerRangeTypeDescription
                                           {
                                               IdRangeType = Range[0].Id.Value,
                                               RangeValue = 1,
                                               Bezeichnung = "An einzelnen Tagen"
                                           },
                                       new AnswerRangeTypeDescription
                                           {
                                               IdRangeType = Range[0].Id.Value,
                                               RangeValue = 2,
                                               Bezeichnung = "An mehr als der Hälfte der Tage"
                                           },
                                       new AnswerRangeTypeDescription
                                           {
                                               IdRangeType = Range[0].Id.Value,
                                               RangeValue = 3,
                                               Bezeichnung = "Beinahe jeden Tag"
                                           }
                                   };

            // Reconciled by Bezeichnung, so the four labels must stay distinct from each other and
            // from other stored descriptions.
            RangeDescription = General.CreateOrLoadObjects(RangeDescription, "Bezeichnung", () => bQuestionary.RangeDescription.Load(),
                                                                item => bQuestionary.RangeDescription.Save(item));
        }
        #endregion

        #region Set AnswerType
        private void SetAnswerTypes()
        {
            // Each answer type is a ProxyAnswerType given the questionary's AnswerRange store;
            // only the range type has a RangeType.
            AnswerTypes = new List<AnswerType>
                              {
                                  new ProxyAnswerType(bQuestionary.AnswerRange)
                                      {
                                          // Its label "Zahlenspanne0-3" is what
                                          // GetAnswerType(Range, "0-3") finds through its
                                          // substring test.
                                          Type = AnswerType.Types.Range,
                                          RangeType = Range[0],
                                          Bezeichnung = "Zahlenspanne0-3"
                                      },
                                  new ProxyAnswerType(bQuestionary.AnswerRange)
                                      {
                                          Type = AnswerType.Types.Number,
                                          RangeType = null,
                                          Bezeichnung = "Zahl"
                                      },
                                  new ProxyAnswerType(bQuestionary.AnswerRange)
                                      {
                                          Type = AnswerType.Types.Text,
                                          RangeType = null,
                                          Bezeichnung = "Text"
                                      }
                              };

            // Matched on the exact label, so "Zahl" and "Zahlenspanne0-3" stay separate entries
            // here even though one begins with the other.
            AnswerTypes = General.CreateOrLoadObjects(AnswerTypes, "Bezeichnung", () => bQuestionary.AnswerType.Load(),
                                                                item => bQuestionary.AnswerType.Save(item));
        }
        #endregion

        #endregion

        /// <summary>
        /// Returns the first answer type of the given kind whose Bezeichnung contains the fragment,
        /// compared case-sensitively; (Number, "Zahl") gives the "Zahl" entry because the type test
        /// excludes the range entry whose label also starts with "Zahl". If nothing matches, the
        /// result is null.
        /// </summary>
        public AnswerType GetAnswerType(AnswerType.Types type, string containsDescription)
        {
            return AnswerTypes.Find(x => x.Type == type && x.Bezeichnung.Contains(containsDescription));
        }
    }
}
