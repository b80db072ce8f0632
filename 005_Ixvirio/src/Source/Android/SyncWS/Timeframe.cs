namespace Ixvirio.Source.Android.SyncWS {
    
    /// <summary>
    /// Wire form of a timeframe sent by MatchTimeframes.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class Timeframe {
        
        private System.Nullable<int> idField;
        
        private System.Nullable<int> idUserField;
        
        private int idRepetitionField;
        
        private System.DateTime beginField;
        
        private System.DateTime endField;
        
        private int idAimField;
        
        private string titleField;
        
        private int idSectionField;
        
        private bool isDeletedField;
        
        private int originTimeframeIdField;
        
        private bool evaluateField;
        
        private bool masterField;
        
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
        
        public int IdRepetition {
            get {
                return this.idRepetitionField;
            }
            set {
                this.idRepetitionField = value;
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
        
        public System.DateTime End {
            get {
                return this.endField;
            }
            set {
                this.endField = value;
            }
        }
        
        public int IdAim {
            get {
                return this.idAimField;
            }
            set {
                this.idAimField = value;
            }
        }
        
        public string Title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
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
        
        public bool IsDeleted {
            get {
                return this.isDeletedField;
            }
            set {
                this.isDeletedField = value;
            }
        }
        
        public int OriginTimeframeId {
            get {
                return this.originTimeframeIdField;
            }
            set {
                this.originTimeframeIdField = value;
            }
        }
        
        public bool Evaluate {
            get {
                return this.evaluateField;
            }
            set {
                this.evaluateField = value;
            }
        }
        
        public bool Master {
            get {
                return this.masterField;
            }
            set {
                this.masterField = value;
            }
        }
    }
}
