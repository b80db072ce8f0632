// Stand-in for the coaching platform: SOAP 1.1 document/literal as the app's generated clients speak it. A request's
// body holds one element named after the operation with one child a parameter; the answer is OPResponse holding
// OPResult. Parameters and results are read and written by XmlSerializer with the clients' own classes (Ixvirio.dll).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Server
{
    public abstract class SoapArea
    {
        public const string Namespace = "http://tempuri.org/";
        const string Envelope = "http://schemas.xmlsoap.org/soap/envelope/";

        static readonly Dictionary<string, XmlSerializer> serializers = new Dictionary<string, XmlSerializer>();
        readonly Dictionary<string, Func<SoapCall, object>> operations = new Dictionary<string, Func<SoapCall, object>>();

        /// <summary>The operation (the body element's name) answered by the handler; a null result is a void answer.</summary>
        protected void On(string operation, Func<SoapCall, object> handler)
        {
            operations[operation] = handler;
        }

        public void Answer(HttpListenerContext context)
        {
            var request = new XmlDocument();
            request.Load(context.Request.InputStream);
            var names = new XmlNamespaceManager(request.NameTable);
            names.AddNamespace("soap", Envelope);
            var body = request.SelectSingleNode("/soap:Envelope/soap:Body", names);
            var operation = body == null ? null : FirstElement(body);
            Func<SoapCall, object> handler;
            if (operation == null || !operations.TryGetValue(operation.LocalName, out handler))
            {
                Fault(context, "soap:Client", "Unknown operation " + (operation == null ? "(none)" : operation.LocalName));
                return;
            }

            object result;
            try
            {
                result = handler(new SoapCall(operation, request.SelectSingleNode("/soap:Envelope/soap:Header", names)));
            }
            catch (SoapRefusal e)
            {
                Fault(context, "soap:Client", e.Message);
                return;
            }

            var text = new StringWriter();
            using (var writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                writer.WriteStartElement("soap", "Envelope", Envelope);
                writer.WriteStartElement("soap", "Body", Envelope);
                writer.WriteStartElement(operation.LocalName + "Response", Namespace);
                if (result != null)
                    Serializer(result.GetType(), operation.LocalName + "Result").Serialize(writer, result);
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            Platform.Bytes(context, 200, "text/xml; charset=utf-8", Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?>" + text));
        }

        static void Fault(HttpListenerContext context, string code, string message)
        {
            string fault = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"" + Envelope + "\"><soap:Body><soap:Fault>"
                + "<faultcode>" + code + "</faultcode><faultstring>" + System.Security.SecurityElement.Escape(message) + "</faultstring></soap:Fault></soap:Body></soap:Envelope>";
            Platform.Bytes(context, 500, "text/xml; charset=utf-8", Encoding.UTF8.GetBytes(fault));
        }

        static XmlElement FirstElement(XmlNode parent)
        {
            foreach (XmlNode node in parent.ChildNodes)
                if (node is XmlElement)
                    return (XmlElement)node;
            return null;
        }

        /// <summary>One serializer per type and element name (XmlSerializer builds code for each).</summary>
        internal static XmlSerializer Serializer(Type type, string element)
        {
            string key = type.FullName + " " + element;
            lock (serializers)
            {
                XmlSerializer serializer;
                if (!serializers.TryGetValue(key, out serializer))
                    serializers[key] = serializer = new XmlSerializer(type, new XmlRootAttribute(element) { Namespace = Namespace });
                return serializer;
            }
        }
    }

    /// <summary>A request: its parameters by name and its header.</summary>
    public class SoapCall
    {
        readonly XmlElement operation;
        readonly XmlNode header;

        internal SoapCall(XmlElement operation, XmlNode header)
        {
            this.operation = operation;
            this.header = header;
        }

        /// <summary>The parameter; default(T) when the request leaves it out.</summary>
        public T Get<T>(string name)
        {
            foreach (XmlNode node in operation.ChildNodes)
            {
                if (node is XmlElement && node.LocalName == name)
                    return (T)SoapArea.Serializer(typeof(T), name).Deserialize(new XmlNodeReader(node));
            }
            return default(T);
        }

        /// <summary>The header element of that name; default(T) when there is none.</summary>
        public T Header<T>(string name)
        {
            if (header != null)
            {
                foreach (XmlNode node in header.ChildNodes)
                {
                    if (node is XmlElement && node.LocalName == name)
                        return (T)SoapArea.Serializer(typeof(T), name).Deserialize(new XmlNodeReader(node));
                }
            }
            return default(T);
        }
    }

    /// <summary>A request the platform refuses; the client gets a SOAP fault with the message.</summary>
    public class SoapRefusal : Exception
    {
        public SoapRefusal(string message) : base(message)
        {
        }
    }
}
