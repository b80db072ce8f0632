namespace Ixvirio.Source.Android.VersionedSyncWS {
    
    /// <summary>
    /// One stored row: Entity is the table (or "Version", "SocioData"), Key identifies the row in
    /// it, Fields hold the column values as text.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class SyncRecord {
        
        private string entityField;
        
        private string keyField;
        
        private System.DateTime changedField;
        
        private SyncField[] fieldsField;
        
        public string Entity {
            get {
                return this.entityField;
            }
            set {
                this.entityField = value;
            }
        }
        
        public string Key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }
        
        /// <summary>
        /// When the record was sent.
        /// </summary>
        public System.DateTime Changed {
            get {
                return this.changedField;
            }
            set {
                this.changedField = value;
            }
        }
        
        public SyncField[] Fields {
            get {
                return this.fieldsField;
            }
            set {
                this.fieldsField = value;
            }
        }
    }
}
