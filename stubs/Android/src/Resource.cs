// Stand-in for Android.Resource: the ids of the system's own resources that the app names (the device has no
// animations; the ids are Android's).
namespace Android
{
    public sealed class Resource
    {
        Resource()
        {
        }

        public sealed class Animation
        {
            public const int SlideInLeft = 17432578;
            public const int SlideOutRight = 17432579;

            Animation()
            {
            }
        }
    }
}
