// Stand-in for the vendor XperiDo Nucleus REST client, because the vendor library cannot be had
// here. Called members only. Every call is a real HTTP request (basic authentication) to
// {baseUrl}templates, datasets, printers, languages, documents...; the XML answers are read back
// into the output objects with XmlSerializer, the JSON and XML variants return the text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using System.Xml.Serialization;
using XperiDoNucleusRestServicesAPI.inputObjects;
using XperiDoNucleusRestServicesAPI.outputObjects;

namespace XperiDoNucleusRestServicesAPI.outputObjects
{
    public enum FileExtension { PDF, JPEG, DOC, DOCX, WordML }

    public enum FileNameSuffix { NONE, UUID, TIMESTAMP }

    public class TemplateItemType
    {
        public static readonly TemplateItemType TEMPLATE_ITEM_V4 = new TemplateItemType { Name = "TEMPLATE_ITEM_V4" };
        public string Name { get; set; }
    }

    public class TemplateType
    {
        public string Name { get; set; }
    }

    public class Template
    {
        public string Name { get; set; }
        public string Path { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public string DataSetName { get; set; }
        public string DataSetPath { get; set; }
        public TemplateItemType TemplateItemType { get; set; }
        public TemplateType TemplateType { get; set; }
        public bool IsGlobal { get; set; }
        public bool IsActive { get; set; }
    }

    public class DataSet
    {
        public string Name { get; set; }
        public string Path { get; set; }
    }

    public class DocumentInfo
    {
        public string RequestId { get; set; }
        public bool IsFinished { get; set; }
        public string FileExtension { get; set; }
        public string FileLocation { get; set; }
    }

    public class Language
    {
        public string Code { get; set; }
        public bool Default { get; set; }
        public string Description { get; set; }
    }

    public class DynamicField
    {
        public string Name { get; set; }
        public string PublicName { get; set; }
        public string ID { get; set; }
        public bool Required { get; set; }
        public bool AllowMultiple { get; set; }
        public string Type { get; set; }
        public string Maximum { get; set; }
        public string Minimum { get; set; }
        public string Precision { get; set; }
        public List<string> Defaults { get; set; }
        public List<string> Values { get; set; }
    }
}

namespace XperiDoNucleusRestServicesAPI.inputObjects
{
    public static class Constants
    {
        public const string QueryNameAllData = "[AllData]";
    }

    public enum ConditionOperator { EQUALS, NOT_EQUALS, CONTAINS }

    public enum FilterOperator { AND, OR }

    public class Condition
    {
        public string Field { get; set; }
        public ConditionOperator ConditionOperator { get; set; }
        public string Value { get; set; }
    }

    public class Filter
    {
        public FilterOperator FilterOperator { get; set; }
        public List<Condition> ConditionList { get; set; }
        public List<Filter> FilterList { get; set; }
    }

    public class CreateDocumentData
    {
        public string UserName;
        public string DataSetName;
        public string Data;

        public CreateDocumentData(string userName)
        {
            UserName = userName;
        }

        public void setInputData(string dataSetName, string data)
        {
            DataSetName = dataSetName;
            Data = data;
        }
    }
}

namespace XperiDoNucleusRestServicesAPI.services
{
    /// <summary>One query-string parameter of a create-document call.</summary>
    public class QueryParameter
    {
        public string Name;
        public string Value;

        QueryParameter(string name, object value)
        {
            Name = name;
            Value = value == null ? "" : (value is TemplateItemType ? ((TemplateItemType)value).Name : value.ToString());
        }

        public static QueryParameter[] GetQueryParameterArrayForCreateDocumentByDataSetQuery(string templateName, TemplateItemType templateItemType, string queryName, string queryParameters, string language, string variant, string saveLocation, string saveName, FileNameSuffix saveNameSuffix, FileExtension saveFormat, string mailTo, string mailSubject, string printerName, string printCopies)
        {
            return new[] { new QueryParameter("template", templateName), new QueryParameter("templateItemType", templateItemType), new QueryParameter("query", queryName), new QueryParameter("queryParameters", queryParameters), new QueryParameter("language", language), new QueryParameter("variant", variant), new QueryParameter("saveLocation", saveLocation), new QueryParameter("saveName", saveName), new QueryParameter("saveNameSuffix", saveNameSuffix), new QueryParameter("format", saveFormat), new QueryParameter("mailTo", mailTo), new QueryParameter("mailSubject", mailSubject), new QueryParameter("printer", printerName), new QueryParameter("copies", printCopies) };
        }

        public static QueryParameter[] GetQueryParameterArrayForCreateDocumentByXMLData(string templateName, TemplateItemType templateItemType, string language, string variant, string saveLocation, string saveName, FileNameSuffix saveNameSuffix, FileExtension saveFormat, string mailTo, string mailSubject, string printerName, string printCopies)
        {
            return new[] { new QueryParameter("template", templateName), new QueryParameter("templateItemType", templateItemType), new QueryParameter("language", language), new QueryParameter("variant", variant), new QueryParameter("saveLocation", saveLocation), new QueryParameter("saveName", saveName), new QueryParameter("saveNameSuffix", saveNameSuffix), new QueryParameter("format", saveFormat), new QueryParameter("mailTo", mailTo), new QueryParameter("mailSubject", mailSubject), new QueryParameter("printer", printerName), new QueryParameter("copies", printCopies) };
        }

        internal static string ToQuery(QueryParameter[] parameters)
        {
            StringBuilder sb = new StringBuilder();
            foreach (QueryParameter p in parameters)
                sb.Append(sb.Length == 0 ? "?" : "&").Append(p.Name).Append('=').Append(HttpUtility.UrlEncode(p.Value));
            return sb.ToString();
        }
    }

    public class XperiDoNucleusServices
    {
        readonly string baseUrl;
        readonly string userName;
        readonly string password;

        public XperiDoNucleusServices(string baseUrl, string userName, string password, bool ignoreHostnameVerification, string additionalCertificatePath)
        {
            this.baseUrl = baseUrl;
            this.userName = userName;
            this.password = password;
        }

        HttpWebResponse Send(string method, string path, string accept, string body)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(baseUrl + path);
            request.Method = method;
            request.Accept = accept;
            request.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(userName + ":" + password));
            if (body != null)
            {
                byte[] data = Encoding.UTF8.GetBytes(body);
                request.ContentType = "application/xml; charset=utf-8";
                request.ContentLength = data.Length;
                using (Stream s = request.GetRequestStream())
                    s.Write(data, 0, data.Length);
            }
            return (HttpWebResponse)request.GetResponse();
        }

        string Text(string method, string path, string accept, string body = null)
        {
            using (HttpWebResponse response = Send(method, path, accept, body))
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                return reader.ReadToEnd();
        }

        T Read<T>(string method, string path, string root, string body = null)
        {
            string xml = Text(method, path, "application/xml", body);
            XmlSerializer serializer = new XmlSerializer(typeof(T), new XmlRootAttribute(root));
            using (StringReader reader = new StringReader(xml))
                return (T)serializer.Deserialize(reader);
        }

        static string FilterXml(Filter filter)
        {
            StringWriter w = new StringWriter();
            new XmlSerializer(typeof(Filter)).Serialize(w, filter);
            return w.ToString();
        }

        static string DataXml(CreateDocumentData data)
        {
            return data.Data ?? "";
        }

        public string GetAllTemplatesAsJSON(bool includeThumbnails) { return Text("GET", "templates?thumbnails=" + includeThumbnails, "application/json"); }
        public string GetAllTemplatesAsXML(bool includeThumbnails) { return Text("GET", "templates?thumbnails=" + includeThumbnails, "application/xml"); }
        public List<Template> GetAllTemplates(bool includeThumbnails) { return Read<List<Template>>("GET", "templates?thumbnails=" + includeThumbnails, "Templates"); }

        public string GetTemplatesByMarkerQueryAsJSON(Filter filter, bool includeThumbnails) { return Text("POST", "templates/query?thumbnails=" + includeThumbnails, "application/json", FilterXml(filter)); }
        public string GetTemplatesByMarkerQueryAsXML(Filter filter, bool includeThumbnails) { return Text("POST", "templates/query?thumbnails=" + includeThumbnails, "application/xml", FilterXml(filter)); }
        public List<Template> GetTemplatesByMarkerQuery(Filter filter, bool includeThumbnails) { return Read<List<Template>>("POST", "templates/query?thumbnails=" + includeThumbnails, "Templates", FilterXml(filter)); }

        public string GetAllDataSetsAsJSON() { return Text("GET", "datasets", "application/json"); }
        public string GetAllDataSetsAsXML() { return Text("GET", "datasets", "application/xml"); }
        public List<DataSet> GetAllDataSets() { return Read<List<DataSet>>("GET", "datasets", "DataSets"); }

        public string CreateDocumentByDataSetQueryAsJSON(QueryParameter[] parameters) { return Text("POST", "documents/query" + QueryParameter.ToQuery(parameters), "application/json", ""); }
        public string CreateDocumentByDataSetQueryAsXML(QueryParameter[] parameters) { return Text("POST", "documents/query" + QueryParameter.ToQuery(parameters), "application/xml", ""); }
        public DocumentInfo CreateDocumentByDataSetQuery(QueryParameter[] parameters) { return Read<DocumentInfo>("POST", "documents/query" + QueryParameter.ToQuery(parameters), "DocumentInfo", ""); }

        public string CreateDocumentByXMLDataAsJSON(QueryParameter[] parameters, CreateDocumentData data) { return Text("POST", "documents" + QueryParameter.ToQuery(parameters) + "&dataset=" + HttpUtility.UrlEncode(data.DataSetName), "application/json", DataXml(data)); }
        public string CreateDocumentByXMLDataAsXML(QueryParameter[] parameters, CreateDocumentData data) { return Text("POST", "documents" + QueryParameter.ToQuery(parameters) + "&dataset=" + HttpUtility.UrlEncode(data.DataSetName), "application/xml", DataXml(data)); }
        public DocumentInfo CreateDocumentByXMLData(QueryParameter[] parameters, CreateDocumentData data) { return Read<DocumentInfo>("POST", "documents" + QueryParameter.ToQuery(parameters) + "&dataset=" + HttpUtility.UrlEncode(data.DataSetName), "DocumentInfo", DataXml(data)); }

        public Stream RetrieveDocumentAsStream(string requestId)
        {
            MemoryStream copy = new MemoryStream();
            using (HttpWebResponse response = Send("GET", "documents/" + requestId, "application/octet-stream", null))
                response.GetResponseStream().CopyTo(copy);
            copy.Position = 0;
            return copy;
        }

        public string RetrieveDocumentAsBase64String(string requestId)
        {
            using (Stream s = RetrieveDocumentAsStream(requestId))
                return Convert.ToBase64String(((MemoryStream)s).ToArray());
        }

        public bool IsDocumentFinished(string requestId) { return Read<DocumentInfo>("GET", "documents/" + requestId + "/info", "DocumentInfo").IsFinished; }

        public string GetPrintersAsJSON() { return Text("GET", "printers", "application/json"); }
        public string GetPrintersAsXML() { return Text("GET", "printers", "application/xml"); }
        public List<string> GetPrinters() { return Read<List<string>>("GET", "printers", "Printers"); }

        public string GetLanguagesAsJSON() { return Text("GET", "languages", "application/json"); }
        public string GetLanguagesAsXML() { return Text("GET", "languages", "application/xml"); }
        public List<Language> GetLanguages() { return Read<List<Language>>("GET", "languages", "Languages"); }

        public string GetTemplateDynamicFieldsAsJSON(string templateName) { return Text("GET", "templates/" + HttpUtility.UrlPathEncode(templateName) + "/dynamicfields", "application/json"); }
        public string GetTemplateDynamicFieldsAsXML(string templateName) { return Text("GET", "templates/" + HttpUtility.UrlPathEncode(templateName) + "/dynamicfields", "application/xml"); }
        public List<DynamicField> GetTemplateDynamicFields(string templateName) { return Read<List<DynamicField>>("GET", "templates/" + HttpUtility.UrlPathEncode(templateName) + "/dynamicfields", "DynamicFields"); }
    }
}
