/*
 * Stores .NET application settings as XML in a user.config file under the app folder and AppGuid
 * subfolder, acting as a custom SettingsProvider. The document is loaded once on first access and
 * cached. If the file is missing, unreadable or lacks the LiveOpticsCollectionSettings root, a
 * blank document with just that root is used instead. Values live as setting elements keyed by a
 * name attribute under
 * LiveOpticsCollectionSettings/LocalApplicationSettings/LiveOpticsUserSettings, and those
 * intermediate elements are created on demand. GetPropertyValues reads through GetValue, while
 * SetPropertyValues writes user-scoped values through SetValue and then saves the whole document.
 */
using System;
using System.Configuration;
using System.IO;
using System.Xml;
using DpackCollector.Helper;
using static DpackCollector.Utility.Classes.AppSettings;
using DpackCollector.Utility.Settings;
using System.Windows.Controls;
using System.Windows;
using DpackCollector.Properties;

namespace DpackCollector.Utility {
    using DpackCollector.Utility.Enums;
    using System.Collections.Specialized;
    using System.Windows.Forms;

    public sealed class CollectorSettingsProvider : SettingsProvider {
        private const string _rootNodeName = "LiveOpticsCollectionSettings";
        private const string _localSettingsNodeName = "LocalApplicationSettings";
        private const string _className = "CollectorSettingsProvider";
        /// <summary>
        /// Cached parsed file, null until _rootDocument first runs. After that every accessor and
        /// save works on this same instance, so writes from SetValue accumulate in memory until a
        /// save.
        /// </summary>
        private XmlDocument _xmlDocument;

        /// <summary>
        /// Same path that UserSettingsProvider builds. AppGuid must be set before first access,
        /// because Path.Combine throws on a null part.
        /// </summary>
        private string _filePath {
            get {
                return Path.Combine(InfoSettings.APP_FOLDER_LOCATION, UserSettingsProvider.AppGuid, "user.config");
            }
        }

        /// <summary>
        /// Returns the LiveOpticsUserSettings element under LocalApplicationSettings, creating
        /// either element when it is absent, so callers always get a node to read from or append
        /// to. Reading this property can therefore change the in-memory document.
        /// </summary>
        private System.Xml.XmlNode _localSettingsNode {
            get {
                var settingsNode = GetSettingsNode(_localSettingsNodeName);
                var node = settingsNode.SelectSingleNode(UserSettingsNodeName);

                if (node == null) {
                    node = _rootDocument.CreateElement(UserSettingsNodeName);
                    settingsNode.AppendChild(node);
                }

                return node;
            }
        }

        private System.Xml.XmlNode _rootNode {
            get {

                // Null only if the root is missing, which _rootDocument prevents by swapping in a
                // blank document.
                return _rootDocument.SelectSingleNode(_rootNodeName);
            }
        }

        private XmlDocument _rootDocument {
            get {
                if (_xmlDocument == null) {
                    try {
                        _xmlDocument = new XmlDocument();
                        // With no resolver, external DTDs or entities referenced by the file are
                        // not fetched during Load.
                        _xmlDocument.XmlResolver = null;
                        _xmlDocument.Load(_filePath);
                    }
                    catch(Exception ex) {
                        DpackCollector.Helper.LoggerHelper.Log(LogSeverity.Error, ex.Message);
                    }

                    // A file that parsed but has a different root element, or none, is discarded
                    // the same way as an unreadable one. For example, an empty file yields a blank
                    // document holding only the declaration and the root.
                    if (_xmlDocument.SelectSingleNode(_rootNodeName) != null) {
                        return _xmlDocument;
                    }
                    _xmlDocument = GetBlankXmlDocument();
                }

                return _xmlDocument;
            }
        }

        private string UserSettingsNodeName {
            get {
                return "LiveOpticsUserSettings";
            }
        }

        public override string ApplicationName {
            get {
                // Derived from the running executable's file name without extension. The setter
                // discards assigned values, so this stays fixed.
                return Path.GetFileNameWithoutExtension(Application.ExecutablePath);
            }
            set {
                // Do nothing.
            }
        }

        public override string Name {
            get {
                return _className;
            }
        }

        public override void Initialize(string name, NameValueCollection config) {
            // Registers under the fixed Name rather than the name passed in.
            base.Initialize(Name, config);
        }

        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection) {
            // Application-scoped values are skipped, so only properties marked with
            // UserScopedSettingAttribute reach the file.
            foreach (SettingsPropertyValue propertyValue in collection) {
                if (IsUserScoped(propertyValue.Property)) {
                    SetValue(propertyValue);
                }
            }

            try { 
                // Saved once after all values are set. A failing save is logged and swallowed,
                // which leaves the changes only in memory.
                _rootDocument.Save(_filePath);
            }
            catch (Exception ex) {
                DpackCollector.Helper.LoggerHelper.Log(LogSeverity.Error, ex.Message);
            }
        }

        /// <summary>
        /// Unlike SetPropertyValues, this reads every property regardless of scope. The text goes
        /// into SerializedValue, so the settings framework deserializes it to the property's type.
        /// </summary>
        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection) {
            var values = new SettingsPropertyValueCollection();

            foreach (SettingsProperty property in collection) {
                values.Add(new SettingsPropertyValue(property) { SerializedValue = GetValue(property) });
            }

            return values;
        }

        public XmlDocument GetBlankXmlDocument() {
            var xmlDocument = new XmlDocument();
            // An empty standalone argument leaves the standalone attribute out of the declaration.
            xmlDocument.AppendChild(xmlDocument.CreateXmlDeclaration("1.0", "utf-8", string.Empty));
            xmlDocument.AppendChild(xmlDocument.CreateElement(_rootNodeName));
            return xmlDocument;
        }

        public void Reset(SettingsContext context) {
            // Going through _localSettingsNode first loads the document, so _xmlDocument is
            // non-null by the time it is saved on the next line. RemoveAll clears every stored
            // setting but keeps the element itself. The save is not inside a try block, so its
            // exceptions reach the caller.
            _localSettingsNode.RemoveAll();
            _xmlDocument.Save(_filePath);
        }

        private void SetValue(SettingsPropertyValue propertyValue) {
            var localSettings = _localSettingsNode;

            // Finds an existing entry by its name attribute, so each setting is stored at most
            // once.
            var settingNode = localSettings.SelectSingleNode(string.Format("setting[@name='{0}']", propertyValue.Name));

            if (settingNode != null) {
                // A null serialized value is written as empty text.
                settingNode.InnerText = (propertyValue.SerializedValue ?? string.Empty).ToString();
                return;
            }

            settingNode = _rootDocument.CreateElement("setting");

            var nameAttribute = _rootDocument.CreateAttribute("name");
            nameAttribute.Value = propertyValue.Name;

            settingNode.Attributes.Append(nameAttribute);
            settingNode.InnerText = (propertyValue.SerializedValue ?? string.Empty).ToString();

            // New entries are appended here without saving; SetPropertyValues saves once after the
            // loop.
            localSettings.AppendChild(settingNode);
        }

        private string GetValue(SettingsProperty property) {
            var localSettings = _localSettingsNode;

            var settingNode = localSettings.SelectSingleNode(string.Format("setting[@name='{0}']", property.Name));

            if (settingNode == null) {
                // If there is a default value then use that instead.
                return property.DefaultValue == null ? string.Empty : property.DefaultValue.ToString();
            }

            // A stored entry wins even when its text is empty, so an empty string written by
            // SetValue does not fall back to the default.
            return settingNode.InnerText;
        }

        private System.Xml.XmlNode GetSettingsNode(string name) {
            var node = _rootNode.SelectSingleNode(name);

            // Missing sections are created under the root so later lookups find them.
            if (node == null) {
                node = _rootDocument.CreateElement(name);
                _rootNode.AppendChild(node);
            }

            return node;
        }

        private bool IsUserScoped(SettingsProperty property) {
            // User scope is detected solely by the presence of UserScopedSettingAttribute on the
            // property.
            return property.Attributes.ContainsKey(typeof(UserScopedSettingAttribute));
        }
    }
}
