/*
 * Lets a persistence context switch to a new user id.
 */
namespace Ixvirio.Source.Android.Source.Persistence {
    public interface IUserUpdater {
        void UpdateUser(int newUserId);
    }
}
