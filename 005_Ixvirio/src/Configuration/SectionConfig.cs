/*
 * Keeps a projects-allowed flag, read and set through a shared instance created on first use.
 */
namespace Ixvirio.Configuration
{
    public class SectionConfig
    {
        private static SectionConfig instance;
        /// <summary>
        /// Defaults to false until AllowProjects is set.
        /// </summary>
        private bool allowProjects;
        
        public static SectionConfig Instance {
            get {
                // Created on the first read only; later reads return the same object.
                if (instance == null) {
                    instance = new SectionConfig();
                }
                return instance;
            }
        }
        

        public bool AllowProjects {
            get { return allowProjects; }
            set { allowProjects = value; }
        }
        
        public SectionConfig ()
        {
        }
    }
}
