namespace Ixvirio.Source.Android.RestoreWS {
    using Aim = Ixvirio.Source.Android.SyncWS.Aim;
    using AssignedTask = Ixvirio.Source.Android.SyncWS.AssignedTask;
    using Barrier = Ixvirio.Source.Android.SyncWS.Barrier;
    using Section = Ixvirio.Source.Android.SyncWS.Section;
    using Task = Ixvirio.Source.Android.SyncWS.Task;
    using Timeframe = Ixvirio.Source.Android.SyncWS.Timeframe;
    
    /// <summary>
    /// Client of the platform's restore web service: each Get call returns one table of the user, in the
    /// sync service's wire types.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.18408")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="RestoreServiceSoap", Namespace="http://tempuri.org/")]
    public partial class RestoreService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Address that new instances call. Runs and tests set it to point at another server.
        /// </summary>
        public static string DefaultUrl { get; set; } = "http://platform.example/RestoreService.asmx";
        
        public RestoreService() {
            this.Url = DefaultUrl;
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetAims", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Aim[] GetAims(int idUser, string hash) {
            object[] results = this.Invoke("GetAims", new object[] {
                        idUser,
                        hash});
            return ((Aim[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetAssignedTasks", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AssignedTask[] GetAssignedTasks(int idUser, string hash) {
            object[] results = this.Invoke("GetAssignedTasks", new object[] {
                        idUser,
                        hash});
            return ((AssignedTask[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetBarriers", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Barrier[] GetBarriers(int idUser, string hash) {
            object[] results = this.Invoke("GetBarriers", new object[] {
                        idUser,
                        hash});
            return ((Barrier[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetChangeRecords", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ChangeRecord[] GetChangeRecords(int idUser, string hash) {
            object[] results = this.Invoke("GetChangeRecords", new object[] {
                        idUser,
                        hash});
            return ((ChangeRecord[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetSections", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Section[] GetSections(int idUser, string hash) {
            object[] results = this.Invoke("GetSections", new object[] {
                        idUser,
                        hash});
            return ((Section[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetTasks", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Task[] GetTasks(int idUser, string hash) {
            object[] results = this.Invoke("GetTasks", new object[] {
                        idUser,
                        hash});
            return ((Task[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetTimeframes", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Timeframe[] GetTimeframes(int idUser, string hash) {
            object[] results = this.Invoke("GetTimeframes", new object[] {
                        idUser,
                        hash});
            return ((Timeframe[])(results[0]));
        }
    }
}
