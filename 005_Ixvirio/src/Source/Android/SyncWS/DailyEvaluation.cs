namespace Ixvirio.Source.Android.SyncWS {
    
    /// <summary>
    /// Wire form of a daily evaluation sent by MatchDailies. Missing ratings are sent as -1.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class DailyEvaluation {
        
        private System.Nullable<int> idField;
        
        private System.Nullable<int> idUserField;
        
        private System.DateTime dateField;
        
        private int realizationOfScheduleField;
        
        private int satisfactionBalanceField;
        
        private int wellbeingField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> IdUser {
            get {
                return this.idUserField;
            }
            set {
                this.idUserField = value;
            }
        }
        
        public System.DateTime Date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
            }
        }
        
        public int RealizationOfSchedule {
            get {
                return this.realizationOfScheduleField;
            }
            set {
                this.realizationOfScheduleField = value;
            }
        }
        
        public int SatisfactionBalance {
            get {
                return this.satisfactionBalanceField;
            }
            set {
                this.satisfactionBalanceField = value;
            }
        }
        
        public int Wellbeing {
            get {
                return this.wellbeingField;
            }
            set {
                this.wellbeingField = value;
            }
        }
    }
}
