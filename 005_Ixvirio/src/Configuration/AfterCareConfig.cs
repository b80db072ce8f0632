/*
 * Supplies one fixed set of build settings through IBuildConfig. The constructor creates one
 * instance of each nested settings class, and each getter below returns a constant, so nothing
 * changes after construction. In this set, rating is allowed and time frames may overlap.
 */
namespace Ixvirio.Configuration
{
    public class AfterCareConfig : IBuildConfig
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
        /// The three properties are assigned only here, and their setters are private, so every
        /// read returns the same nested instance for the life of the object.
        /// </summary>
        public AfterCareConfig()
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

            public bool AllowOverlappingOfTimeframes
            {
                get { return true; }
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
            /// Returning null means no default task duration is set; valid task durations run from
            /// 0 to 90.
            /// </summary>
            public int? DefaultDuration
            {
                get { return null; }
            }
        }

        /// <summary>
        /// Time frames allow up to 180, twice the task maximum, again with no default; this class
        /// has no ItemsCountOnCollapsedList member.
        /// </summary>
        public class TimeframeConfiguration : ITimeframeConfiguration
        {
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
