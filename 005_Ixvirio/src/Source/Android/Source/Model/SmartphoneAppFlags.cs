/*
 * Assigns each app category a distinct power of two, starting at one.
 */
namespace Ixvirio.Source.Android.Source.Model {
    public enum SmartphoneAppFlags : int {
        None = 1,
        Games = 2,
        Calendar = 4,
        SocialMedia = 8,
        Email = 16,
        SMS = 32,
        Phone = 64,
    }
}
