/*
 * Holds the Galnovo build settings behind IBuildConfig. The constructor builds one instance of
 * each nested class, the properties can be set only from inside, and every getter returns a
 * constant. The task and time-frame ranges equal the AfterCare ones. Time frames may not overlap,
 * and the time-frame settings add a collapsed-list count.
 */
namespace Ixvirio.Configuration
{
    /// <summary>
    /// Build settings for the Galnovo variant. Rating is allowed and time frames may not overlap.
    /// </summary>
    public class GalnovoConfig : IBuildConfig
    {
        public IGeneralConfiguration GeneralConfig
        {
            get; 
            private set;
        }

        public ITaskConfiguration TaskConfig
        {
            get; 
            private set;
        }

        public ITimeframeConfiguration TimeframeConfig
        {
            get; 
            private set;
        }

        /// <summary>
        /// Each property is assigned once here, so callers always get the same nested settings
        /// objects.
        /// </summary>
        public GalnovoConfig()
        {
            GeneralConfig = new GeneralConfiguration();
            TaskConfig = new TaskConfiguration();
            TimeframeConfig = new TimeframeConfiguration();
        }

        public class GeneralConfiguration : IGeneralConfiguration
        {
            public bool AllowRating
            {
                get { return true; }
            }

            /// <summary>
            /// This false is the only general setting that differs from the AfterCare build.
            /// </summary>
            public bool AllowOverlappingOfTimeframes
            {
                get { return false; }
            }
        }

        public class TaskConfiguration : ITaskConfiguration
        {
            public int MinDuration
            {
                get { return 0; }
            }

            public int MaxDuration
            {
                get { return 90; }
            }

            /// <summary>
            /// A null default means a task has no preset length; only the range from 0 to 90
            /// applies.
            /// </summary>
            public int? DefaultDuration
            {
                get { return null; }
            }
        }

        public class TimeframeConfiguration : ITimeframeConfiguration
        {
            /// <summary>
            /// A constant 5; the test build returns 10 for the same member.
            /// </summary>
            public int ItemsCountOnCollapsedList
            {
                get { return 5; }
            }

            public int MinDuration
            {
                get { return 0; }
            }

            public int MaxDuration
            {
                get { return 180; }
            }

            public int? DefaultDuration
            {
                get { return null; }
            }
        }
    }
}
