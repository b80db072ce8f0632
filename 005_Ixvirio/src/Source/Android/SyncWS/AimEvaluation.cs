namespace Ixvirio.Source.Android.SyncWS {
    
    /// <summary>
    /// Wire form of an aim evaluation sent by MatchAimEvaluations.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class AimEvaluation {
        
        private System.Nullable<int> idField;
        
        private System.Nullable<int> idUserField;
        
        private int complianceField;
        
        private int idAimField;
        
        private int idDailyField;
        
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
        
        public int Compliance {
            get {
                return this.complianceField;
            }
            set {
                this.complianceField = value;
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
        
        public int IdDaily {
            get {
                return this.idDailyField;
            }
            set {
                this.idDailyField = value;
            }
        }
    }
}
