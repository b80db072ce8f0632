namespace Ixvirio.Source.Android.SyncWS {
    
    /// <summary>
    /// Wire form of a barrier evaluation sent by MatchBarrierEvaluations.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class BarrierEvaluation {
        
        private System.Nullable<int> idField;
        
        private System.Nullable<int> idUserField;
        
        private int complianceField;
        
        private int idBarrierField;
        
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
        
        public int IdBarrier {
            get {
                return this.idBarrierField;
            }
            set {
                this.idBarrierField = value;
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
