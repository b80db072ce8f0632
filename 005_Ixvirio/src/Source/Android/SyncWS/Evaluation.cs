namespace Ixvirio.Source.Android.SyncWS {
    
    /// <summary>
    /// Wire form of a timeframe evaluation sent by MatchEvaluation.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class Evaluation {
        
        private System.Nullable<int> idField;
        
        private System.Nullable<int> idUserField;
        
        private int deviationField;
        
        private int idTimeframeField;
        
        private bool isDoneField;
        
        private int realisationOfBarrierField;
        
        private int satisfyAimField;
        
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
        
        public int Deviation {
            get {
                return this.deviationField;
            }
            set {
                this.deviationField = value;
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
        
        public bool IsDone {
            get {
                return this.isDoneField;
            }
            set {
                this.isDoneField = value;
            }
        }
        
        public int RealisationOfBarrier {
            get {
                return this.realisationOfBarrierField;
            }
            set {
                this.realisationOfBarrierField = value;
            }
        }
        
        public int SatisfyAim {
            get {
                return this.satisfyAimField;
            }
            set {
                this.satisfyAimField = value;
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
