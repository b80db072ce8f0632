namespace Ixvirio.Source.Android.SyncWS {
    
    /// <summary>
    /// Client of the platform's sync web service: table uploads, device statistics, backups and PIN reset.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.18408")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="SyncServiceSoap", Namespace="http://tempuri.org/")]
    public partial class SyncService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Address that new instances call. Runs and tests set it to point at another server.
        /// </summary>
        public static string DefaultUrl { get; set; } = "http://platform.example/SyncService.asmx";
        
        public SyncService() {
            this.Url = DefaultUrl;
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/MatchAims", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void MatchAims(Aim[] items, int idUser, string authToken) {
            this.Invoke("MatchAims", new object[] {
                        items,
                        idUser,
                        authToken});
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/MatchDailies", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void MatchDailies(DailyEvaluation[] items, int idUser, string authToken) {
            this.Invoke("MatchDailies", new object[] {
                        items,
                        idUser,
                        authToken});
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/MatchAimEvaluations", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void MatchAimEvaluations(AimEvaluation[] items, int idUser, string authToken) {
            this.Invoke("MatchAimEvaluations", new object[] {
                        items,
                        idUser,
                        authToken});
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/MatchBarrierEvaluations", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void MatchBarrierEvaluations(BarrierEvaluation[] items, int idUser, string authToken) {
            this.Invoke("MatchBarrierEvaluations", new object[] {
                        items,
                        idUser,
                        authToken});
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/MatchEvaluation", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void MatchEvaluation(Evaluation[] items, int idUser, string authToken) {
            this.Invoke("MatchEvaluation", new object[] {
                        items,
                        idUser,
                        authToken});
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/MatchBarriers", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void MatchBarriers(Barrier[] items, int idUser, string authToken) {
            this.Invoke("MatchBarriers", new object[] {
                        items,
                        idUser,
                        authToken});
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/MatchSections", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void MatchSections(Section[] items, int idUser, string authToken) {
            this.Invoke("MatchSections", new object[] {
                        items,
                        idUser,
                        authToken});
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/MatchTimeframes", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void MatchTimeframes(Timeframe[] items, int idUser, string authToken) {
            this.Invoke("MatchTimeframes", new object[] {
                        items,
                        idUser,
                        authToken});
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/MatchTasks", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void MatchTasks(Task[] items, int idUser, string authToken) {
            this.Invoke("MatchTasks", new object[] {
                        items,
                        idUser,
                        authToken});
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/MatchAssignedTasks", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void MatchAssignedTasks(AssignedTask[] items, int idUser, string authToken) {
            this.Invoke("MatchAssignedTasks", new object[] {
                        items,
                        idUser,
                        authToken});
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/MatchAnswers", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void MatchAnswers(Answer[] items, int idUser, string authToken) {
            this.Invoke("MatchAnswers", new object[] {
                        items,
                        idUser,
                        authToken});
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/MatchSocioData", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void MatchSocioData(SocioData[] items, int idUser, string authToken) {
            this.Invoke("MatchSocioData", new object[] {
                        items,
                        idUser,
                        authToken});
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/SendHardwareStats", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SendHardwareStats(HardwareStats stats, int idUser, string authToken) {
            this.Invoke("SendHardwareStats", new object[] {
                        stats,
                        idUser,
                        authToken});
        }
        
        /// <summary>
        /// True when the account of the user was deleted on the server.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IsDeleted", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsDeleted(int idUser) {
            object[] results = this.Invoke("IsDeleted", new object[] {
                        idUser});
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// True when the given backup version is the server's current one.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ValidVersion", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool ValidVersion(int idUser, string authToken, long version) {
            object[] results = this.Invoke("ValidVersion", new object[] {
                        idUser,
                        authToken,
                        version});
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Stores the three files as the user's backup and returns its timestamp.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Backup", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public long Backup(int idUser, string authToken, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] database, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] calendar, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] notification) {
            object[] results = this.Invoke("Backup", new object[] {
                        idUser,
                        authToken,
                        database,
                        calendar,
                        notification});
            return ((long)(results[0]));
        }
        
        /// <summary>
        /// Returns the files of the user's latest backup.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Restore", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public BackupFile[] Restore(int idUser, string authToken) {
            object[] results = this.Invoke("Restore", new object[] {
                        idUser,
                        authToken});
            return ((BackupFile[])(results[0]));
        }
        
        /// <summary>
        /// Asks the server to mail a PIN reset token to the user.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/SendRestoreRequest", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SendRestoreRequest(int idUser, string authToken) {
            this.Invoke("SendRestoreRequest", new object[] {
                        idUser,
                        authToken});
        }
        
        /// <summary>
        /// Resets the PIN with the token from the mail. True when the server accepted the token.
        /// </summary>
        [System.Web.Services.WebMethodAttribute(MessageName="RestorePin")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RestorePin", RequestElementName="RestorePin", RequestNamespace="http://tempuri.org/", ResponseElementName="RestorePinResponse", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("RestorePinResult")]
        public bool Restore(int idUser, string authToken, string pinResetToken) {
            object[] results = this.Invoke("RestorePin", new object[] {
                        idUser,
                        authToken,
                        pinResetToken});
            return ((bool)(results[0]));
        }
    }
}
