namespace Ixvirio.Source.Android.RestoreWS {
    
    /// <summary>
    /// Wire form of a barrier returned by GetBarriers.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class Barrier {
        
        private System.Nullable<int> idField;
        
        private System.Nullable<int> idUserField;
        
        private int idSectionField;
        
        private bool deletedField;
        
        private string textField;
        
        private string solutionField;
        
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
        
        public int IdSection {
            get {
                return this.idSectionField;
            }
            set {
                this.idSectionField = value;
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
        
        public string Text {
            get {
                return this.textField;
            }
            set {
                this.textField = value;
            }
        }
        
        public string Solution {
            get {
                return this.solutionField;
            }
            set {
                this.solutionField = value;
            }
        }
    }
}
