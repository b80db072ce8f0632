// Stand-in for the platform's RestoreService.asmx (client: Ixvirio.Source.Android.RestoreWS.RestoreService): each Get
// call answers with the table that SyncService's Match calls kept for the user, copied property by property into the
// restore service's class of the same name. Change records are never sent by the app, so none are kept.
using System;
using System.Linq;
using System.Reflection;
using RestoreWS = Ixvirio.Source.Android.RestoreWS;

namespace Server
{
    public class RestoreArea : SoapArea
    {
        public RestoreArea(Platform platform)
        {
            Get<RestoreWS.Aim>(platform, "GetAims", "Aim");
            Get<RestoreWS.Barrier>(platform, "GetBarriers", "Barrier");
            Get<RestoreWS.Task>(platform, "GetTasks", "Task");
            Get<RestoreWS.Section>(platform, "GetSections", "Section");
            Get<RestoreWS.Timeframe>(platform, "GetTimeframes", "Timeframe");
            Get<RestoreWS.AssignedTask>(platform, "GetAssignedTasks", "AssignedTask");
            Get<RestoreWS.ChangeRecord>(platform, "GetChangeRecords", "ChangeRecord");
        }

        void Get<T>(Platform platform, string operation, string table) where T : new()
        {
            On(operation, call =>
            {
                Array kept;
                if (!platform.User(call.Get<int>("idUser")).Tables.TryGetValue(table, out kept))
                    return new T[0];
                return kept.Cast<object>().Select(Copy<T>).ToArray();
            });
        }

        /// <summary>The properties both classes have, by name.</summary>
        static T Copy<T>(object item) where T : new()
        {
            var copy = new T();
            foreach (PropertyInfo target in typeof(T).GetProperties())
            {
                PropertyInfo source = item.GetType().GetProperty(target.Name);
                if (source != null && target.CanWrite && target.PropertyType.IsAssignableFrom(source.PropertyType))
                    target.SetValue(copy, source.GetValue(item, null), null);
            }
            return copy;
        }
    }
}
