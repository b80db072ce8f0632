namespace Ixvirio.Source.Android.SyncWS {
    
    /// <summary>
    /// Wire form of a section sent by MatchSections. IdParent 0 means a root section.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class Section {
        
        private System.Nullable<int> idField;
        
        private int idUserField;
        
        private int idColorField;
        
        private string bezeichnungField;
        
        private string notizenField;
        
        private bool deletedField;
        
        private int daysPerWeekField;
        
        private bool defaultEvaluateField;
        
        private int hoursPerDayField;
        
        private bool isSystemSectionField;
        
        private bool remindField;
        
        private int idParentField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public int IdUser {
            get {
                return this.idUserField;
            }
            set {
                this.idUserField = value;
            }
        }
        
        public int IdColor {
            get {
                return this.idColorField;
            }
            set {
                this.idColorField = value;
            }
        }
        
        public string Bezeichnung {
            get {
                return this.bezeichnungField;
            }
            set {
                this.bezeichnungField = value;
            }
        }
        
        public string Notizen {
            get {
                return this.notizenField;
            }
            set {
                this.notizenField = value;
            }
        }
        
        public bool Deleted {
            get {
                return this.deletedField;
            }
            set {
                this.deletedField = value;
            }
        }
        
        public int DaysPerWeek {
            get {
                return this.daysPerWeekField;
            }
            set {
                this.daysPerWeekField = value;
            }
        }
        
        public bool DefaultEvaluate {
            get {
                return this.defaultEvaluateField;
            }
            set {
                this.defaultEvaluateField = value;
            }
        }
        
        public int HoursPerDay {
            get {
                return this.hoursPerDayField;
            }
            set {
                this.hoursPerDayField = value;
            }
        }
        
        public bool IsSystemSection {
            get {
                return this.isSystemSectionField;
            }
            set {
                this.isSystemSectionField = value;
            }
        }
        
        public bool Remind {
            get {
                return this.remindField;
            }
            set {
                this.remindField = value;
            }
        }
        
        public int IdParent {
            get {
                return this.idParentField;
            }
            set {
                this.idParentField = value;
            }
        }
    }
}
