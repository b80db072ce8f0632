/*
 * Gives the test build fixed settings through IBuildConfig, built like the other variants: the
 * constructor creates the three nested settings objects once, and each getter returns a constant.
 * Its limits are tighter, with a task maximum of 30 and a time-frame maximum of 120. Rating stays
 * allowed, and time frames may not overlap.
 */
namespace Ixvirio.Configuration
{
    public class TestConfig : IBuildConfig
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
        /// The setters are private and the properties are assigned only here, so the settings
        /// objects cannot be replaced after construction.
        /// </summary>
        public TestConfig()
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
                // 30 is a third of the 90 used by the AfterCare and Galnovo task settings.
                get { return 30; }
            }

            public int? DefaultDuration
            {
                get { return null; }
            }
        }

        public class TimeframeConfiguration : ITimeframeConfiguration
        {
            /// <summary>
            /// This member is not part of the AfterCare variant's time-frame settings. Here it is
            /// set to 10, and the Galnovo variant uses 5.
            /// </summary>
            public int ItemsCountOnCollapsedList
            {
                get { return 10; }
            }

            public int MinDuration
            {
                get { return 0; }
            }

            public int MaxDuration
            {
                // 120 is below the 180 of the other two variants, and DefaultDuration stays null,
                // so there is no default value.
                get { return 120; }
            }

            public int? DefaultDuration
            {
                get { return null; }
            }
        }
    }
}
