namespace Ixvirio.Source.Android.RestoreWS {
    
    /// <summary>
    /// Wire form of a change record returned by GetChangeRecords.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class ChangeRecord {
        
        private System.Nullable<int> idField;
        
        private System.Nullable<int> idUserField;
        
        private int idTimeframeField;
        
        private System.DateTime createDateField;
        
        private System.DateTime originField;
        
        private System.DateTime newField;
        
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
        
        public int IdTimeframe {
            get {
                return this.idTimeframeField;
            }
            set {
                this.idTimeframeField = value;
            }
        }
        
        public System.DateTime CreateDate {
            get {
                return this.createDateField;
            }
            set {
                this.createDateField = value;
            }
        }
        
        public System.DateTime Origin {
            get {
                return this.originField;
            }
            set {
                this.originField = value;
            }
        }
        
        public System.DateTime New {
            get {
                return this.newField;
            }
            set {
                this.newField = value;
            }
        }
    }
}
