// Stand-in for the platform's VersionedSyncService.asmx (client: Ixvirio.Source.Android.VersionedSyncWS): the user is
// named by the AuthToken header; SyncRecords keeps the records (one per entity and key, the newest wins), GetRecords
// returns them.
using System.Linq;
using Ixvirio.Source.Android.VersionedSyncWS;

namespace Server
{
    public class VersionedSyncArea : SoapArea
    {
        public VersionedSyncArea(Platform platform)
        {
            On("SyncRecords", call =>
            {
                var user = platform.User(UserOf(call));
                foreach (var record in call.Get<SyncRecord[]>("records") ?? new SyncRecord[0])
                    user.Records[record.Entity + "/" + record.Key] = record;
                return null;
            });
            On("GetRecords", call => platform.User(UserOf(call)).Records.Values.ToArray());
        }

        static int UserOf(SoapCall call)
        {
            var token = call.Header<AuthToken>("AuthToken");
            if (token == null)
                throw new SoapRefusal("The AuthToken header is missing.");
            return token.IdUser;
        }
    }
}
