/*
 * Keeps one provider's OAuth endpoints, the client and secret identifiers of each application, and
 * a table of named actions with their server and URL lists, and converts all of it to and from an
 * XML element. addID, addAction and addServerURL fill the tables from code. unSerializeXML reads
 * the same layout that serializeXML writes: endpoint attributes on the provider element, an IDs
 * element of Id children, and an Actions element of Action children with Servers and URLs lists.
 * getAction then finds the action that covers a given server name. The add methods update an
 * existing name in place, while unSerializeXML uses Dictionary.Add, which throws on a name already
 * present.
 */
namespace ObdaLin.Functions.Security;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;

[ClassInterface(ClassInterfaceType.AutoDual)]
public class EmailPermission
{
    /// <summary>
    /// The endpoint fields start as "", so serializeXML writes empty attributes when nothing was
    /// loaded.
    /// </summary>
    string requestAuthorizationURL = "";
    string requestAuthorizationTagName = "";
    string requestTokenURL = "";
    string refreshTokenURL = "";
    /// <summary>
    /// Keyed by action name with the default case-sensitive comparer, so "Send" and "send" are
    /// separate actions; getAction searches the server lists in the values, not the keys.
    /// </summary>
    Dictionary<string, ActionPermission> actionURLPermission = new Dictionary<string, ActionPermission>();
    /// <summary>
    /// Keyed by application name; written only through addID and read by the two getters and
    /// serializeXML.
    /// </summary>
    Dictionary<string, ID> applicationID = new Dictionary<string, ID>();
    
    public string RequestAuthorizationURL
    {
        get { return requestAuthorizationURL; }
        set { requestAuthorizationURL = value; }
    }
    
    public Dictionary<string, ActionPermission> ActionURLPermission
    {
        get { return actionURLPermission; }
        set { actionURLPermission = value; }
    }

    public string RequestTokenURL
    {
        get { return requestTokenURL; }
        set { requestTokenURL = value; }
    }

    public string RefreshTokenURL
    {
        get { return refreshTokenURL; }
        set { refreshTokenURL = value; }
    }

    public string RequestAuthorizationTagName
    {
        get { return requestAuthorizationTagName; }
        set { requestAuthorizationTagName = value; }
    }

    [PreserveSig]
    public void addID(string applicationName, string client_id, string secret_id)
    {
        ID idFound;
        if(applicationID.TryGetValue(applicationName, out idFound))
        {
            applicationID.Remove(applicationName);
        }
        // TryGetValue leaves idFound null when the name is absent, which is the case handled here.
        if(idFound == null)
        {
            idFound = new ID();
        }
        idFound.client_id = client_id;
        idFound.secret_id = secret_id;
        
        applicationID.Add(applicationName, idFound);
    }

    /// <summary>
    /// Returns "" rather than null for an unknown application, so a missing entry looks the same as
    /// one stored with an empty secret.
    /// </summary>
    public string getSecrect_id(string applicationName)
    {
        ID idFound;
        if(applicationID.TryGetValue(applicationName, out idFound))
        {
            return idFound.secret_id;
        }
        return string.Empty;
    }

    /// <summary>
    /// Same lookup as getSecrect_id but for the client identifier, again "" when the application is
    /// unknown.
    /// </summary>
    public string getClient_id(string applicationName)
    {
        ID idFound;
        if(applicationID.TryGetValue(applicationName, out idFound))
        {
            return idFound.client_id;
        }
        return string.Empty;
    }
    
    [PreserveSig]
    public void addAction(string actionName, string url)
    {
        ActionPermission actionPermission;
        if(ActionURLPermission.TryGetValue(actionName, out actionPermission))
        {
            ActionURLPermission.Remove(actionName);
        }
        
        if(actionPermission == null)
        { 
            actionPermission = new ActionPermission();
        }
        if(actionPermission.ActionURLPermission == null)
        {
            actionPermission.ActionURLPermission = (new List<string>());
        }
        actionPermission.ActionURLPermission.Add(url);

        ActionURLPermission.Add(actionName, actionPermission);
        
    }
    [PreserveSig]
    public void addServerURL(string actionName, string ServerURL)
    {
        ActionPermission actionPermission;
        if(ActionURLPermission.TryGetValue(actionName, out actionPermission))
        {
            ActionURLPermission.Remove(actionName);
        }
        
        if(actionPermission == null)
        { 
            actionPermission = new ActionPermission();
        }
        if(actionPermission.ServerURL == null)
        {
            actionPermission.ServerURL = (new List<string>());
        }
        actionPermission.ServerURL.Add(ServerURL);
        ActionURLPermission.Add(actionName, actionPermission);
    }
    
    [PreserveSig]
    public Boolean unSerializeXML(XmlNode nodeProvider)
    {
        XmlNamedNodeMap nodeAttribute = nodeProvider.Attributes;

        XmlNode xmlNode;
        if (nodeAttribute != null)
        {
            // Each endpoint attribute is optional; a missing one keeps the current value instead
            // of resetting it to "".
            xmlNode = nodeAttribute.GetNamedItem("RequestAuthorizationURL");
            if (xmlNode != null)
            {
                requestAuthorizationURL = xmlNode.Value;
            }
            
            xmlNode = nodeAttribute.GetNamedItem("RequestAuthorizationTagName");
            if (xmlNode != null)
            {
                requestAuthorizationTagName = xmlNode.Value;
            }
            
            xmlNode = nodeAttribute.GetNamedItem("RequestTokenURL");
            if (xmlNode != null)
            {
                requestTokenURL = xmlNode.Value;
            }

            xmlNode = nodeAttribute.GetNamedItem("RefreshTokenURL");
            if (xmlNode != null)
            {
                RefreshTokenURL = xmlNode.Value;
            }

            // Walks every child that has children one level down; a child named "IDs" is read as a
            // list of identifier entries, and a child with any other name, such as "Actions", is
            // read as a list of actions.
            if(nodeProvider.HasChildNodes)
            {
                foreach (XmlNode childNode in nodeProvider.ChildNodes)
                {
                    if (childNode.HasChildNodes)
                    {
                        foreach (XmlNode childsAction in childNode.ChildNodes)
                        {
                            XmlNamedNodeMap nodeActionAttribute = childsAction.Attributes;
                            if (childNode.Name == "IDs")
                            {
                                //ID
                                string id = "";
                                string secret = "";
                                string appName = "";
                                if (nodeAttribute.Count > 0)
                                {
                                    XmlNode xmlNodeAction = nodeActionAttribute.GetNamedItem("ClientID");
                                    if (xmlNodeAction != null)
                                    {
                                        id = xmlNodeAction.Value;
                                    }
                                    XmlNode xmlNodeActionSecret = nodeActionAttribute.GetNamedItem("SecretID");
                                    if (xmlNodeActionSecret != null)
                                    {
                                        secret = xmlNodeActionSecret.Value;
                                    }
                                    XmlNode xmlNodeAppName = nodeActionAttribute.GetNamedItem("ApplicationName");
                                    if (xmlNodeAppName != null)
                                    {
                                        appName = xmlNodeAppName.Value;
                                    }
                                    // Goes through addID, so a repeated ApplicationName overwrites
                                    // the earlier identifiers and a missing one is stored under
                                    // "".
                                    addID(appName, id, secret);
                                }
                            }
                            else
                            {
                                //action
                                string actionTitle = "";
                                if (nodeAttribute.Count > 0)
                                {
                                    XmlNode xmlNodeApp = nodeActionAttribute.GetNamedItem("Name");
                                    if (xmlNodeApp != null)
                                    {
                                        actionTitle = xmlNodeApp.Value;
                                    }
                                }

                                // Both lists start empty, so an action without Servers or URLs
                                // still ends up with non-null lists; children with other names are
                                // ignored.
                                var childsURL = childsAction.ChildNodes;
                                ActionPermission actionPermission = new ActionPermission();
                                actionPermission.ActionURLPermission = new List<string>();
                                actionPermission.ServerURL = new List<string>();
                                if (childsURL != null)
                                {
                                    foreach (XmlNode nodeURL in childsURL)
                                    {
                                        if (nodeURL.Name == "Servers")
                                        {
                                            fillList(nodeURL.ChildNodes, actionPermission.ServerURL, "Name");
                                        }

                                        if (nodeURL.Name == "URLs")
                                        {
                                            fillList(nodeURL.ChildNodes, actionPermission.ActionURLPermission, "Name");
                                        }
                                    }
                                }

                                // An action without a Name is dropped; a Name already in the table
                                // makes Dictionary.Add throw ArgumentException, which is not
                                // caught here.
                                if (actionTitle != "")
                                {
                                    ActionURLPermission.Add(actionTitle, actionPermission);
                                }

                            }
                        }
                    }
                }
            }
        }
        return ActionURLPermission.Count > 0;
    }

    /// <summary>
    /// Copies the tagNamedItem attribute of each node into listToFill and skips nodes that lack it,
    /// so a Server with Name a followed by a Server without a Name adds only a; the element names
    /// of the nodes are not checked.
    /// </summary>
    void fillList(XmlNodeList childsAction, List<string> listToFill, string tagNamedItem)
    {
        foreach (object sendData in childsAction)
        {
            XmlNamedNodeMap nodeActionAttribute = ((XmlNode)sendData).Attributes;

            if (nodeActionAttribute.Count > 0)
            {
                XmlNode xmlNodeAction = nodeActionAttribute.GetNamedItem(tagNamedItem);
                if (xmlNodeAction != null)
                {
                    listToFill.Add(xmlNodeAction.Value);
                }
            }
        }
    }

    /// <summary>
    /// Writes the layout that unSerializeXML reads back: the four endpoint attributes on
    /// nodeProvider, then an IDs element and an Actions element, both appended even when empty.
    /// xmlDocument must own nodeProvider, because AppendChild rejects nodes created by a different
    /// document.
    /// </summary>
    [PreserveSig]
    public void serializeXML(XmlElement nodeProvider, XmlDocument xmlDocument)
    {
        nodeProvider.SetAttribute("RequestAuthorizationURL", requestAuthorizationURL);
        nodeProvider.SetAttribute("RequestAuthorizationTagName", requestAuthorizationTagName);
        nodeProvider.SetAttribute("RequestTokenURL", requestTokenURL);
        nodeProvider.SetAttribute("RefreshTokenURL", RefreshTokenURL);

        XmlElement childs = xmlDocument.CreateElement("IDs");
        foreach (KeyValuePair<string, ID> toSend in applicationID)
        {
            XmlElement xmlIDTags = xmlDocument.CreateElement("Id");
            xmlIDTags.SetAttribute("ClientID", toSend.Value.client_id);
            xmlIDTags.SetAttribute("SecretID", toSend.Value.secret_id);
            xmlIDTags.SetAttribute("ApplicationName", toSend.Key);
            childs.AppendChild(xmlIDTags);
        }
        nodeProvider.AppendChild(childs);

        XmlElement childsAction = xmlDocument.CreateElement("Actions");
        foreach (KeyValuePair<string, ActionPermission> toSend in ActionURLPermission)
        {
            XmlElement xmlActionTag = xmlDocument.CreateElement("Action");
            xmlActionTag.SetAttribute("Name", toSend.Key);
            // A null list writes no Servers or URLs element, while an empty list writes an empty
            // one; unSerializeXML turns both into an empty list.
            if(toSend.Value.ServerURL != null)
            {
                XmlElement xmlServersTag = xmlDocument.CreateElement("Servers");
                xmlActionTag.AppendChild(xmlServersTag);
                foreach (string urlToSend in toSend.Value.ServerURL)
                {
                    XmlElement xmlSendTags = xmlDocument.CreateElement("Server");
                    xmlSendTags.SetAttribute("Name", urlToSend);
                    xmlServersTag.AppendChild(xmlSendTags);
                }
            }
            if(toSend.Value.ActionURLPermission != null)
            {
                XmlElement xmlUrlsTag = xmlDocument.CreateElement("URLs");
                xmlActionTag.AppendChild(xmlUrlsTag);            
                foreach (string urlToSend in toSend.Value.ActionURLPermission)
                {
                    XmlElement xmlURLTags = xmlDocument.CreateElement("URL");
                    xmlURLTags.SetAttribute("Name", urlToSend);
                    xmlUrlsTag.AppendChild(xmlURLTags);
                }
            }    
            childsAction.AppendChild(xmlActionTag);
        }
        nodeProvider.AppendChild(childsAction);
    }

    /// <summary>
    /// Returns the first action, in the table's enumeration order, whose server list contains
    /// server ignoring case, so "Mail" matches "mail"; actions with a null server list are skipped,
    /// and null is returned when no action lists the server.
    /// </summary>
    public ActionPermission getAction(string server)
    {
        foreach (KeyValuePair<string, ActionPermission> toView in ActionURLPermission)
        {
            if (toView.Value.ServerURL != null && toView.Value.ServerURL.Contains(server, StringComparer.OrdinalIgnoreCase))
            {
                return toView.Value;
            }
        }

        return null;
    }
}
