/*
 * Keeps a name-keyed table of EmailPermission entries in memory and saves it to, or reads it from,
 * an encrypted XML file next to the assembly. load decrypts that file with a pass phrase and fills
 * the table from its named child elements. createFile builds a Providers/Provider document from
 * the table, encrypts it and writes it back. addProviderAction and getEmailPermission change and
 * read the table directly. The createUrl overloads and getRequestAuthorizationTagName use the
 * first entry whose getAction accepts a server name.
 */
namespace ObdaLin.Functions.Security {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;

    public class SecurityConfigFile {
        /// <summary>
        /// Nothing here is saved until createFile runs, and load adds to the current contents
        /// without clearing them first.
        /// </summary>
        private Dictionary<string, EmailPermission> emailProviders = new Dictionary<string, EmailPermission>();

        public bool load(string passPhrase) {
            // For an assembly at C:\app\X.dll the file read is C:\app\X.dll.config, the same path
            // createFile writes.
            string path = this.GetType().Assembly.Location + ".config";

            if (File.Exists(path)) {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                try {
                    string cipherText = File.ReadAllText(path);
                    // A wrong pass phrase or malformed ciphertext throws here or in LoadXml, and
                    // the catch turns that into false.
                    string decodedText = ToolSecurity.DecryptString(cipherText, passPhrase);
                    xmlDoc.LoadXml(decodedText);
                    if (xmlDoc.HasChildNodes) {
                        // Every top-level node with children is scanned, and each child is cast to
                        // XmlElement, so a text or comment child throws and load returns false.
                        foreach (XmlNode node in xmlDoc.ChildNodes) {
                            if (node.HasChildNodes) {
                                // retrieve emails
                                foreach (XmlElement provider in node.ChildNodes) {
                                    XmlNamedNodeMap attrColl = provider.Attributes;
                                    if (attrColl != null) {
                                        XmlNode name = attrColl.GetNamedItem("Name");
                                        // Provider elements with no Name attribute are skipped
                                        // silently, as are those whose unSerializeXML returns
                                        // false.
                                        if (name != null) {
                                            EmailPermission email = new EmailPermission();
                                            if (email.unSerializeXML(provider)) {
                                                // Add throws on a name already in the table, whether
                                                // it repeats in the file or was there before load;
                                                // the catch returns false, but entries added earlier
                                                // in this loop stay in the table.
                                                this.emailProviders.Add(name.Value, email);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception) {
                    return false;
                }
                return true;
            }
            // A missing file returns false and leaves the table unchanged.
            return false;
        }

        /// <summary>
        /// Returns false when encrypting or writing the file fails, like load.
        /// </summary>
        public bool createFile(string passPhrase) {
            XmlDocument xmlDoc = new XmlDocument();
            XmlDeclaration xmldecl;
            XmlElement root;

            xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "ISO-8859-15", null);
            xmlDoc.InsertBefore(xmldecl, null);

            root = xmlDoc.CreateElement("Providers");
            foreach (KeyValuePair<string, EmailPermission> emailProvider in this.emailProviders) {
                XmlElement provider = xmlDoc.CreateElement("Provider");
                provider.SetAttribute("Name", emailProvider.Key);
                emailProvider.Value.serializeXML(provider, xmlDoc);
                root.AppendChild(provider);
            }
            // With an empty table, the file still holds the declaration and an empty Providers
            // root.
            xmlDoc.AppendChild(root);
            try {
                string cipherText = ToolSecurity.EncryptString(xmlDoc.OuterXml, passPhrase);
                // Overwrites any existing file at that path without checking.
                File.WriteAllText(this.GetType().Assembly.Location + ".config", cipherText);
            }
            catch (Exception) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Replaces an entry of the same name, where a plain Dictionary.Add would throw on the
        /// duplicate.
        /// </summary>
        public void addProviderAction(string provider, EmailPermission newemailPermission) {
            if (this.emailProviders.ContainsKey(provider)) {
                this.emailProviders.Remove(provider);
            }
            this.emailProviders.Add(provider, newemailPermission);
        }

        /// <summary>
        /// Names come out in the dictionary's enumeration order, in a new array built on each read.
        /// </summary>
        public string[] ProviderList {
            get {
                List<string> names = new List<string>();
                foreach (KeyValuePair<string, EmailPermission> emailProvider in this.emailProviders) {
                    names.Add(emailProvider.Key);
                }
                return names.ToArray();
            }
        }

        public EmailPermission getEmailPermission(string provider) {
            EmailPermission email;
            if (this.emailProviders.ContainsKey(provider)) {
                if (this.emailProviders.TryGetValue(provider, out email)) {
                    return email;
                }
            }
            // An unknown name returns a new EmailPermission rather than null, so a missing
            // provider looks the same as an empty one.
            return new EmailPermission();
        }

        public string createUrl(string providerServer, string applicationName, RequestType requestURL) {
            // The empty code and refresh token leave those placeholders unreplaced.
            return createUrl(providerServer, applicationName, requestURL, "");
        }

        public string createUrl(string providerServer, string applicationName, RequestType requestURL, string code) {
            return createUrl(providerServer, applicationName, requestURL, code, "");
        }

        /// <summary>
        /// Only the first entry, in enumeration order, whose getAction returns non-null is used;
        /// any later matching entry is never checked.
        /// </summary>
        public string createUrl(string providerServer, string applicationName, RequestType requestURL, string code, string refresh_token) {
            string value = "";
            foreach (KeyValuePair<string, EmailPermission> email in emailProviders) {
                ActionPermission action = email.Value.getAction(providerServer);
                if (action != null) {
                    // A RequestType outside these three cases leaves value empty, so "" is
                    // returned.
                    switch (requestURL) {
                        case RequestType.Authorization:
                            value = email.Value.RequestAuthorizationURL;
                            break;

                        case RequestType.RequestToken:
                            value = email.Value.RequestTokenURL;
                            break;

                        case RequestType.RefreshToken:
                            value = email.Value.RefreshTokenURL;
                            break;
                    }

                    // An empty template is returned as "" with no substitution.
                    if (value != "") {
                        value = value.Replace("{CLIENTID}", email.Value.getClient_id(applicationName));
                        value = value.Replace("{CLIENTSECRET}", email.Value.getSecrect_id(applicationName));
                        value = value.Replace("{APPLICATIONNAME}", applicationName);
                        value = value.Replace("{SCOPE}", action.scope);
                        // For example, "state={GUID}" becomes "state=" followed by 32 hex digits,
                        // because format "N" drops the hyphens; each call makes a new GUID.
                        if (value.IndexOf("{GUID}") != -1) {
                            Guid g = Guid.NewGuid();
                            value = value.Replace("{GUID}", g.ToString("N"));
                        }

                        // When code or refresh_token is empty, the {CODE} or {REFRESHTOKEN} text
                        // stays as-is in the returned URL.
                        if (code != "") {
                            value = value.Replace("{CODE}", code);
                        }

                        if (refresh_token != "") {
                            value = value.Replace("{REFRESHTOKEN}", refresh_token);
                        }
                    }
                    return value;
                }
            }
            // Reached when no entry accepts the server.
            return value;
        }

        public string getRequestAuthorizationTagName(string providerServer) {
            foreach (KeyValuePair<string, EmailPermission> email in emailProviders) {
                ActionPermission action = email.Value.getAction(providerServer);
                if (action != null) {
                    // Uses the same first-match rule as createUrl, so both pick the same entry for
                    // a given server name.
                    return email.Value.RequestAuthorizationTagName;
                }
            }
            return "";
        }
    }
}
