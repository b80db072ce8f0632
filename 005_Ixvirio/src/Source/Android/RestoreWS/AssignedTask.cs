namespace Ixvirio.Source.Android.RestoreWS {
    
    /// <summary>
    /// Wire form of a task assigned to a timeframe, returned by GetAssignedTasks.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class AssignedTask {
        
        private System.Nullable<int> idField;
        
        private int idUserField;
        
        private int idTimeframeField;
        
        private int idTaskField;
        
        private int sortField;
        
        private System.DateTime beginField;
        
        private System.Nullable<System.DateTime> realStartField;
        
        private System.Nullable<System.DateTime> realEndField;
        
        private System.Nullable<int> donePercentField;
        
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
        
        public int IdTimeframe {
            get {
                return this.idTimeframeField;
            }
            set {
                this.idTimeframeField = value;
            }
        }
        
        public int IdTask {
            get {
                return this.idTaskField;
            }
            set {
                this.idTaskField = value;
            }
        }
        
        public int Sort {
            get {
                return this.sortField;
            }
            set {
                this.sortField = value;
            }
        }
        
        public System.DateTime Begin {
            get {
                return this.beginField;
            }
            set {
                this.beginField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> RealStart {
            get {
                return this.realStartField;
            }
            set {
                this.realStartField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> RealEnd {
            get {
                return this.realEndField;
            }
            set {
                this.realEndField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> DonePercent {
            get {
                return this.donePercentField;
            }
            set {
                this.donePercentField = value;
            }
        }
    }
}
