namespace Ixvirio.Source.Android.SyncWS {
    
    /// <summary>
    /// Wire form of the socio demographic data sent by MatchSocioData.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class SocioData {
        
        private int ageField;
        
        private int graduationIdField;
        
        private int smartphoneAppUsageField;
        
        private int smartphoneUsageHoursField;
        
        private bool smartphoneUsageAtWorkField;
        
        public int Age {
            get {
                return this.ageField;
            }
            set {
                this.ageField = value;
            }
        }
        
        public int GraduationId {
            get {
                return this.graduationIdField;
            }
            set {
                this.graduationIdField = value;
            }
        }
        
        public int SmartphoneAppUsage {
            get {
                return this.smartphoneAppUsageField;
            }
            set {
                this.smartphoneAppUsageField = value;
            }
        }
        
        public int SmartphoneUsageHours {
            get {
                return this.smartphoneUsageHoursField;
            }
            set {
                this.smartphoneUsageHoursField = value;
            }
        }
        
        public bool SmartphoneUsageAtWork {
            get {
                return this.smartphoneUsageAtWorkField;
            }
            set {
                this.smartphoneUsageAtWorkField = value;
            }
        }
    }
}
