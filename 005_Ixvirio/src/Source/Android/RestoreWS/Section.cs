namespace Ixvirio.Source.Android.RestoreWS {
    
    /// <summary>
    /// Wire form of a section returned by GetSections. IdParent 0 means a root section.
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
