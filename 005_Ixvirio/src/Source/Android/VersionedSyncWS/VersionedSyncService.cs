namespace Ixvirio.Source.Android.VersionedSyncWS {
    
    /// <summary>
    /// Client of the platform's versioned sync web service. Every call carries the AuthToken header,
    /// which names the user; the server keeps the newest version of each record per user.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.18408")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="VersionedSyncServiceSoap", Namespace="http://tempuri.org/")]
    public partial class VersionedSyncService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private AuthToken authTokenValueField;
        
        /// <summary>
        /// Address that new instances call. Runs and tests set it to point at another server.
        /// </summary>
        public static string DefaultUrl { get; set; } = "http://platform.example/VersionedSyncService.asmx";
        
        public VersionedSyncService() {
            this.Url = DefaultUrl;
        }
        
        public AuthToken AuthTokenValue {
            get {
                return this.authTokenValueField;
            }
            set {
                this.authTokenValueField = value;
            }
        }
        
        /// <summary>
        /// Stores the records for the user; a record replaces the one with the same Entity and Key.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthTokenValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/SyncRecords", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SyncRecords(SyncRecord[] records) {
            this.Invoke("SyncRecords", new object[] {
                        records});
        }
        
        /// <summary>
        /// Returns every record the server holds for the user.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthTokenValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetRecords", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SyncRecord[] GetRecords() {
            object[] results = this.Invoke("GetRecords", new object[0]);
            return ((SyncRecord[])(results[0]));
        }
    }
}
