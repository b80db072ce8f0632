using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Ixvirio.Model;
using Ixvirio.Persistence;
using Ixvirio.Source.Android.Source.Model;
using Ixvirio.Source.Android.VersionedSyncWS;
using Task = Ixvirio.Model.Task;

namespace Ixvirio.Source.Android.Source.ModelSync {
    /// <summary>
    /// Sends the user's records to the versioned sync service as table rows (entity = table name,
    /// key = row id) and records each sent item in the sync information of its type. A record's
    /// fields are its simple properties under their own names and each referenced model's id under
    /// the names a column for it can have (Section as IdSection, SectionId and Section).
    /// </summary>
    public class ModelSyncService {
        private readonly VersionedSyncService _service;
        private readonly ISyncModelContext<Timeframe> _timeframes;
        private readonly ISyncModelContext<Evaluation> _evaluations;
        private readonly ISyncModelContext<Section> _sections;
        private readonly ISyncModelContext<DailyEvaluation> _dailyEvaluations;
        private readonly ISyncModelContext<Answer> _answers;
        private readonly ISyncModelContext<TimeframeTemplate> _timeframeTemplates;
        private readonly ISyncModelContext<WeekTemplate> _weekTemplates;
        private readonly ISyncModelContext<Aim> _aims;
        private readonly ISyncModelContext<Barrier> _barriers;
        private readonly ISyncModelContext<Task> _tasks;

        /// <summary>
        /// Columns whose name is neither the property's nor its type's, per table.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, string>> ColumnNames = new Dictionary<string, Dictionary<string, string>> {
            { "TimeframeTemplate", new Dictionary<string, string> { { "Day", "DayOfWeek" }, { "MasterId", "Master" } } },
        };

        /// <summary>
        /// The service's AuthToken header is set to userId when it has none.
        /// </summary>
        public ModelSyncService(int userId, VersionedSyncService service, ISyncModelContext<Timeframe> timeframes, ISyncModelContext<Evaluation> evaluations, ISyncModelContext<Section> sections, ISyncModelContext<DailyEvaluation> dailyEvaluations, ISyncModelContext<Answer> answers, ISyncModelContext<TimeframeTemplate> timeframeTemplates, ISyncModelContext<WeekTemplate> weekTemplates, ISyncModelContext<Aim> aims, ISyncModelContext<Barrier> barriers, ISyncModelContext<Task> tasks) {
            if (service == null) {
                throw new ArgumentNullException("service");
            }

            if (service.AuthTokenValue == null) {
                service.AuthTokenValue = new AuthToken { IdUser = userId };
            }

            _service = service;
            _timeframes = timeframes;
            _evaluations = evaluations;
            _sections = sections;
            _dailyEvaluations = dailyEvaluations;
            _answers = answers;
            _timeframeTemplates = timeframeTemplates;
            _weekTemplates = weekTemplates;
            _aims = aims;
            _barriers = barriers;
            _tasks = tasks;
        }

        /// <summary>
        /// Sends the timeframes together with their assigned tasks.
        /// </summary>
        public void Sync(IEnumerable<Timeframe> items) {
            var list = items.ToList();
            var records = list.Select(x => ToRecord("Timeframe", x.Id, x)).ToList();
            records.AddRange(list.Where(x => x.Tasks != null).SelectMany(x => x.Tasks).Select(x => ToRecord("AssignedTask", x.Id, x)));
            Send(records, list, _timeframes);
        }

        public void Sync(IEnumerable<Evaluation> items) {
            Sync("Evaluation", items, x => x.Id, _evaluations);
        }

        public void Sync(IEnumerable<Section> items) {
            Sync("Section", items, x => x.Id, _sections);
        }

        public void Sync(IEnumerable<DailyEvaluation> items) {
            Sync("DailyEvaluation", items, x => x.Id, _dailyEvaluations);
        }

        public void Sync(IEnumerable<Answer> items) {
            Sync("Answer", items, x => x.Id, _answers);
        }

        /// <summary>
        /// Sends the templates together with their task links (TimeframeTemplateTasks rows).
        /// </summary>
        public void Sync(IEnumerable<TimeframeTemplate> items) {
            var list = items.ToList();
            var records = list.Select(x => ToRecord("TimeframeTemplate", x.Id, x)).ToList();
            foreach (var template in list.Where(x => x.Tasks != null)) {
                foreach (var task in template.Tasks) {
                    records.Add(new SyncRecord {
                        Entity = "TimeframeTemplateTasks",
                        Key = $"{template.Id}-{task.Id}",
                        Changed = DateTime.Now,
                        Fields = new[] {
                            new SyncField { Name = "TemplateId", Value = ToText(template.Id) },
                            new SyncField { Name = "TaskId", Value = ToText(task.Id) }
                        }
                    });
                }
            }
            Send(records, list, _timeframeTemplates);
        }

        public void Sync(IEnumerable<WeekTemplate> items) {
            Sync("WeekTemplate", items, x => x.Id, _weekTemplates);
        }

        public void Sync(IEnumerable<Aim> items) {
            Sync("Aim", items, x => x.Id, _aims);
        }

        public void Sync(IEnumerable<Barrier> items) {
            Sync("Barrier", items, x => x.Id, _barriers);
        }

        public void Sync(IEnumerable<Task> items) {
            Sync("Task", items, x => x.Id, _tasks);
        }

        /// <summary>
        /// The app version as the single "Version" record of the user.
        /// </summary>
        public void SyncVersion(IVersion version) {
            _service.SyncRecords(new[] { ToRecord("Version", version.IdUser, version) });
        }

        /// <summary>
        /// The socio data as the single "SocioData" record of the user.
        /// </summary>
        public void Sync(SocioData socioData) {
            _service.SyncRecords(new[] { ToRecord("SocioData", socioData.IdUser, socioData) });
        }

        private void Sync<T>(string entity, IEnumerable<T> items, Func<T, int?> id, ISyncModelContext<T> syncModel) {
            var list = items.ToList();
            Send(list.Select(x => ToRecord(entity, id(x), x)).ToList(), list, syncModel);
        }

        /// <summary>
        /// The sync time of each item is recorded only after the service took the records.
        /// </summary>
        private void Send<T>(List<SyncRecord> records, List<T> items, ISyncModelContext<T> syncModel) {
            if (records.Count == 0) {
                return;
            }

            _service.SyncRecords(records.ToArray());

            foreach (var item in items) {
                syncModel.SaveInformation(item);
            }
        }

        private static SyncRecord ToRecord(string entity, int? key, object item) {
            var fields = new Dictionary<string, string>();
            Dictionary<string, string> columnNames;
            ColumnNames.TryGetValue(entity, out columnNames);

            var properties = item.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(x => x.CanRead && x.GetIndexParameters().Length == 0).ToList();

            // Simple values first, so a property such as AimId wins over the id of the Aim reference.
            foreach (var property in properties.Where(x => IsSimple(x.PropertyType))) {
                var value = ToText(property.GetValue(item, null));
                string column;
                if (columnNames != null && columnNames.TryGetValue(property.Name, out column)) {
                    Add(fields, column, value);
                }
                Add(fields, property.Name, value);
                if (Nullable.GetUnderlyingType(property.PropertyType) == null && property.PropertyType.IsEnum) {
                    Add(fields, property.PropertyType.Name, value);
                }
            }

            foreach (var property in properties.Where(x => !IsSimple(x.PropertyType) && !typeof(IEnumerable).IsAssignableFrom(x.PropertyType))) {
                var idProperty = property.PropertyType.GetProperty("Id");
                if (idProperty == null) {
                    continue;
                }

                var reference = property.GetValue(item, null);
                var value = reference == null ? null : ToText(idProperty.GetValue(reference, null));
                foreach (var name in new[] { property.Name, property.PropertyType.Name }) {
                    Add(fields, "Id" + name, value);
                    Add(fields, name + "Id", value);
                    Add(fields, name, value);
                }
            }

            return new SyncRecord {
                Entity = entity,
                Key = ToText(key),
                Changed = DateTime.Now,
                Fields = fields.Select(x => new SyncField { Name = x.Key, Value = x.Value }).ToArray()
            };
        }

        private static void Add(Dictionary<string, string> fields, string name, string value) {
            if (!fields.ContainsKey(name)) {
                fields.Add(name, value);
            }
        }

        private static bool IsSimple(Type type) {
            var t = Nullable.GetUnderlyingType(type) ?? type;
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(DateTime) || t == typeof(decimal);
        }

        /// <summary>
        /// Invariant text as the SQLite columns hold it: booleans 1 or 0, enums as numbers, dates
        /// in the ISO form of Mono.Data.Sqlite.
        /// </summary>
        internal static string ToText(object value) {
            if (value == null) {
                return null;
            }

            if (value is bool) {
                return (bool)value ? "1" : "0";
            }

            if (value is DateTime) {
                return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture);
            }

            if (value is Enum) {
                return Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture);
            }

            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
