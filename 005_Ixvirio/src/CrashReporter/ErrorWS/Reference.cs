namespace CrashReporter.ErrorWS {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum OS {
        
        Android,
        
        iOS,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.18408")]
    public delegate void SaveItemsCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);

    [System.Web.Services.WebServiceBindingAttribute(Name="ErrorServiceSoap", Namespace="http://tempuri.org/")]
    public partial class ErrorService : System.Web.Services.Protocols.SoapHttpClientProtocol {
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class ExceptionItem {
    }
}
