namespace Ixvirio.Source.Android.SyncWS {
    
    /// <summary>
    /// Wire form of the device statistics sent by SendHardwareStats.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class HardwareStats {
        
        private string androidVersionField;
        
        private string deviceNameField;
        
        private System.Nullable<int> userIdField;
        
        public string AndroidVersion {
            get {
                return this.androidVersionField;
            }
            set {
                this.androidVersionField = value;
            }
        }
        
        public string DeviceName {
            get {
                return this.deviceNameField;
            }
            set {
                this.deviceNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<int> UserId {
            get {
                return this.userIdField;
            }
            set {
                this.userIdField = value;
            }
        }
    }
}
