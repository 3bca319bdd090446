/*
 * Drives a scripted run from LiveOptics_Configuration.xml, which sits beside the executable.
 * PreviousConfigurationProvider parses the Target and Session elements into an
 * XmlPreConfigDocument. PreConfigConnection then walks its targets one at a time, asking
 * TargetManager to add each one as a remote or local target. Callers advance with
 * DoNextConnection, repeat the current target with RetryConnection and fetch credentials with
 * GetConnectionCredentials; once the targets run out, capture starts with the file's duration and
 * live-run flag. Addresses, user names and passwords are held as SecureString and copied to plain
 * strings only where they are needed.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Security;
using System.Windows.Forms;
using System.Xml.Linq;
using DotNetPLog;
using DpackCollector.Enums;
using DpackCollector.Helper;
using DpackCollector.Models;
using DpackCollector.Models.DataModels;
using DpackCollector.Properties;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Utility.Settings
{
    public class PreConfigConnection
    {
        private PreviousConfigurationProvider _provider;
        private XmlPreConfigDocument _doc;
        private TargetManager _targetManager;
        /// <summary>
        /// Target being processed. It is null before the first DoNextConnection and after the last
        /// one, and a null value is what triggers the capture start.
        /// </summary>
        private XmlPreConfigTarget _currentTarget;
        /// <summary>
        /// Created once in the constructor, so progress through the targets carries over between
        /// calls.
        /// </summary>
        private IEnumerator<XmlPreConfigTarget> _enumerator;


        public PreConfigConnection()
        {
            _provider = new PreviousConfigurationProvider();
            // The file is read in the constructor, so a missing or malformed file throws from
            // here.
            _doc = _provider.GetDoc();
            _targetManager = TargetManager.Instance;
            _enumerator = NextConnection().GetEnumerator();
        }

        public void RetryConnection()
        {
            StartConnection();
        }

        public void DoNextConnection()
        {

            // MoveNext returns false after the last target. That leaves _currentTarget null, and
            // StartConnection then starts the capture.
            var hasNext = _enumerator.MoveNext();

            _currentTarget = hasNext ? _enumerator.Current : null;

            StartConnection();

        }

        private void StartConnection()
        {
            // No target is left, so the file's duration is copied into AppRunner.Settings before
            // capture begins.
            if (_currentTarget == null)
            {
                AppRunner.Settings.Duration = Duration;
                _targetManager.StartCapture(IsLiveRun, true, Duration);
                return;
            }
            switch (_currentTarget.ConnectionType)
            {
                case ConnectionType.REMOTE:
                    
                    var ptr = IntPtr.Zero;
                    var address = "";
                    try
                    {
                        // The Address SecureString is copied into an unmanaged buffer to obtain a
                        // plain string. The finally block zeroes and frees that buffer even if the
                        // copy fails.
                        ptr = Marshal.SecureStringToGlobalAllocUnicode(
                            _currentTarget.Nodes.Where(w => w.Name == TargetInfoNodes.Address.ToString()).FirstOrDefault().Value);
                        address = Marshal.PtrToStringUni(ptr);
                    }
                    finally
                    {
                        Marshal.ZeroFreeGlobalAllocUnicode(ptr);
                    }
                    
                    var targetProtocol = _currentTarget.Protocol;
                    // Protocol was set from the Type attribute when the file was parsed.
                    _targetManager.AddRemoteTarget(address, targetProtocol);
                    break;

                case ConnectionType.LOCAL:
                    _targetManager.AddLocalSystemAsTarget();
                    break;

                // Targets whose type was not recognised are skipped by moving straight on to the
                // next one, recursively.
                default:
                    DoNextConnection();
                    break;
            }
        }

        public CredentialsResponseModel GetConnectionCredentials()
        {
            var ptr = IntPtr.Zero;
            var user = "";
            try
            {
                // The Username node always exists after Copy. Its Value is null when the file had
                // no Username element or the target is local, and user then stays empty.
                var userValue = _currentTarget.Nodes.Where(w => w.Name == TargetInfoNodes.Username.ToString()).FirstOrDefault().Value;
                if (userValue != null)
                {
                    ptr = Marshal.SecureStringToGlobalAllocUnicode(userValue);
                    user = Marshal.PtrToStringUni(ptr);
                }
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(ptr);
            }
            // The password stays a SecureString and is passed on as it is.
            var pword = _currentTarget.Nodes.Where(w => w.Name == TargetInfoNodes.Password.ToString()).FirstOrDefault().Value;

            var model = new CredentialsResponseModel();

            // No password in the file: the prompt is the Windows one for WMI targets and the Linux
            // one for every other protocol, and it is pre-filled with the file's user name.
            if (pword == null)
            {
                SingeltonBase<CredentialsHelper>.Instance.SetCurrentConnection(this._currentTarget.Protocol ==
                                                                               TargetProtocol.PLOG_ADD_TARGET_WMI
                    ? CredentialTypes.WindowsModal
                    : CredentialTypes.LinuxModal, false);

                model = SingeltonBase<CredentialsHelper>.Instance.GetCredentials(string.Empty, cachedUserName: user, passwordIsCached: false);
                
            }
            else
            {
                model.UserName = user;
                model.Password = pword;
            }

            return model;
        }

        /// <summary>
        /// Lazy iterator over Targets that reads one element per MoveNext.
        /// </summary>
        private IEnumerable<XmlPreConfigTarget> NextConnection()
        {

            foreach (var each in _doc.Targets)
            {
                yield return each;
            }
        }


        public bool IsLiveRun
        {
            get
            {
                return _doc.LiveRun;
            }
        }

        public TimeSpan Duration
        {
            get
            {
                return _doc.Duration;
            }
        }


        /// <summary>
        /// Reads the configuration file, using template nodes that name the elements to look for.
        /// </summary>
        class PreviousConfigurationProvider
        {
            private const string _fileName = "LiveOptics_Configuration.xml";

            private readonly string _xmlPath;
            private XmlNode _targetNode;
            private XmlNode _sessionNode;




            public PreviousConfigurationProvider(string path)
            {
                _xmlPath = path;

                BuildNodes();
            }


            public PreviousConfigurationProvider()
            {
                // Default location: the file sits in the executable's folder.
                _xmlPath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), _fileName);

                BuildNodes();

            }

            public XmlPreConfigDocument GetDoc()
            {
                // Targets and session settings are read from the same parsed document. The
                // template nodes built in the constructor must exist before this runs.
                var doc = XDocument.Load(_xmlPath);
                var targets = BuildTargets(doc);
                var preConfigDoc = new XmlPreConfigDocument();
                preConfigDoc.Targets = targets;
                BuildSessionSettings(doc, ref preConfigDoc);

                return preConfigDoc;
            }

            private void BuildNodes()
            {
                BuildTargetNodes();
                BuildSessionNodes();
            }

            private void BuildTargetNodes()
            {
                // Template for a Target element: one Type attribute plus Address, Username and
                // Password children. Their Values stay null here and are filled in per target, on
                // copies.
                _targetNode = new XmlNode()
                {
                    Name = SectionNodes.Target.ToString(),
                    Attributes = new List<XmlAttribute>(),
                    Nodes = new List<XmlNode>()
                };

                _targetNode.Attributes.Add(new XmlAttribute()
                {
                    Type = XmlAttributeType.Type
                });

                _targetNode.Nodes.Add(new XmlNode()
                {
                    Name = TargetInfoNodes.Address.ToString(),
                    
                });
                _targetNode.Nodes.Add(new XmlNode()
                {
                    Name = TargetInfoNodes.Username.ToString(),
                    
                });
                _targetNode.Nodes.Add(new XmlNode()
                {
                    Name = TargetInfoNodes.Password.ToString(),
                    
                }); 
            }

            private void BuildSessionNodes()
            {
                // Order matters: BuildSessionSettings applies these nodes in this order, so a
                // later duration element overrides an earlier one.
                _sessionNode = new XmlNode()
                {
                    Name = SectionNodes.Session.ToString(),
                    Nodes = new List<XmlNode>()
                };

                _sessionNode.Nodes.Add(new XmlNode() { Name = PreConfigSettingNodes.IsSmokeTest.ToString() });
                _sessionNode.Nodes.Add(new XmlNode() { Name = PreConfigSettingNodes.DurationHours.ToString() });
                _sessionNode.Nodes.Add(new XmlNode() { Name = PreConfigSettingNodes.DurationDays.ToString() });
                _sessionNode.Nodes.Add(new XmlNode() { Name = PreConfigSettingNodes.WebService.ToString() });
                

            }
            
            private List<XmlPreConfigTarget> BuildTargets(XDocument xmlDocument)
            {
            
                // Matching on LocalName ignores XML namespaces, and Descendants finds Target
                // elements at any depth.
                var targetElements = xmlDocument.Descendants().Where(w => w.Name.LocalName == _targetNode.Name);
                var targets = new List<XmlPreConfigTarget>();
                foreach (var each in targetElements)
                {
                    var target = new XmlPreConfigTarget();
                    // Copy gives each target its own attribute and child-node objects, so filling
                    // in values below never changes the template shared by all targets.
                    target.Copy(_targetNode);
                    
                    foreach (var attribute in target.Attributes)
                    {
                        // The attribute is looked up by the enum name, e.g. "Type", and attribute
                        // names match case-sensitively.
                        var match = each.Attribute(attribute.Type.ToString());
                        if (match != null)
                        {
                            switch (attribute.Type)
                            {
                                case XmlAttributeType.Type:
                                    XmlTargetType targetType;
                                    // The value itself is parsed case-insensitively. An
                                    // unrecognised value leaves ConnectionType and Protocol at
                                    // their defaults.
                                    if (XmlTargetTypeHelper.TryParse(match.Value, out targetType))
                                    {
                                        attribute.Value = match.Value;
                                        target.ConnectionType = XmlTargetTypeHelper.GetConnectionType(targetType);
                                        target.Protocol = XmlTargetTypeHelper.GetProtocol(targetType);

                                    }
                                    break;
                            }
                        }

                    }

                    // The address and credentials are read only for remote targets with a
                    // recognised type; local targets keep null values.
                    if (target.ConnectionType != ConnectionType.LOCAL && target.ConnectionType != default(ConnectionType))
                    {
                        foreach (var node in target.Nodes)
                        {
                            var nodes = each.Descendants().Where(w => w.Name.LocalName == node.Name);
                            if (nodes != null)
                            {
                                // If an element repeats, the first matching descendant wins.
                                var matchingNode = nodes.FirstOrDefault();
                                if (matchingNode != null)
                                {
                                    var securedString = new SecureString();
                                    var value = matchingNode.Value;
                                    // Copied into the SecureString one character at a time.
                                    foreach (var i in value)
                                    {
                                        securedString.AppendChar(i);
                                    }
                                    node.Value = securedString;
                                }
                            }
                        }
                        
                    }
                    targets.Add(target);
                }
                return targets;
            }

            private void BuildSessionSettings(XDocument xmlDocument, ref XmlPreConfigDocument doc)
            {

                // The descendants of every Session element are searched together, so settings
                // spread over several Session elements are all found.
                var sessionElements = xmlDocument.Descendants().Where(w => w.Name.LocalName == _sessionNode.Name);

                foreach (var node in _sessionNode.Nodes)
                {
                    var nodes =sessionElements.Descendants().Where(w => w.Name.LocalName == node.Name);
                    var matchingNode = nodes.FirstOrDefault();
                    if (matchingNode != null)
                    {
                        // The names come from the enum's own ToString, so Parse succeeds for every
                        // template node.
                        switch (PreConfigSettingNodesHelper.Parse(node.Name))
                        {
                            case PreConfigSettingNodes.WebService:
                                // The presence of a WebService element alone turns live run off;
                                // its text is ignored.
                                doc.LiveRun = false;
                                break;
                            case PreConfigSettingNodes.IsSmokeTest:
                                // A smoke test is also set by presence alone and gives a 10-minute
                                // run. If DurationHours or DurationDays is also present, this
                                // value is overwritten, because those come later in the node
                                // order.
                                doc.Duration = TimeSpan.FromMinutes(10);
                                
                                break;
                            case PreConfigSettingNodes.DurationHours:
                                // Fractional values use '.' as the decimal separator on any
                                // culture; e.g. "1.5" hours gives 90 minutes. Non-numeric
                                // text throws.
                                doc.Duration = TimeSpan.FromHours(Convert.ToDouble(matchingNode.Value, CultureInfo.InvariantCulture));
                                break;
                            case PreConfigSettingNodes.DurationDays:
                                // Parsed with the same invariant culture as hours; for example,
                                // "2" gives 48 hours. When both elements are present, the days
                                // value wins.
                                doc.Duration = TimeSpan.FromDays(Convert.ToDouble(matchingNode.Value, CultureInfo.InvariantCulture));
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
        }

    }


    /// <summary>
    /// Parsed result of the configuration file. Without any duration setting, Duration stays
    /// TimeSpan.Zero.
    /// </summary>
    public class XmlPreConfigDocument
    {
        public List<XmlPreConfigTarget> Targets { get; set; }

        public bool LiveRun { get; set; }

        public TimeSpan Duration { get; set; }

        public XmlPreConfigDocument()
        {
            // Live run is the default; only a WebService element turns it off.
            LiveRun = true;
        }
    }

    /// <summary>
    /// Lightweight element description, separate from System.Xml.XmlNode. CollectorSettingsProvider
    /// spells out System.Xml.XmlNode because this namespace is imported there.
    /// </summary>
    public class XmlNode
    {
        public string Name { get; set; }
        public List<XmlAttribute> Attributes { get; set; }
        public List<XmlNode> Nodes { get; set; }

        /// <summary>
        /// Element text held as a SecureString; it is set only for remote targets during parsing.
        /// </summary>
        public SecureString Value { get; set; }

        public void Copy(XmlNode node)
        {
            this.Name = node.Name;
            this.Attributes = node.Attributes.Select(s => new XmlAttribute() { Type = s.Type, Value = s.Value }).ToList();
            // The child nodes are new objects, but their own Nodes and Attributes lists and their
            // Value are shared with the source.
            this.Nodes = node.Nodes.Select(s => new XmlNode()
            {
                Name = s.Name,
                Nodes = s.Nodes,
                Attributes = s.Attributes,
                Value = s.Value
            }).ToList();

            
        }
    }

    public class XmlAttribute
    {
        public XmlAttributeType Type { get; set; }
        public string Value { get; set; }
    }

    public class XmlPreConfigTarget : XmlNode
    {
        public ConnectionType ConnectionType { get; set; }

        public DotNetPLog.TargetProtocol Protocol { get; set; }
    }

    /// <summary>
    /// The result depends only on Validate. TryParse's return value is ignored, so after a failed
    /// parse output holds the enum's default value, and that value is what gets checked.
    /// </summary>
    public static class XmlAttributeTypeHelper
    {
        public static bool TryParse(string value, out XmlAttributeType output)
        {
            Enum.TryParse(value, out output);
            return Validate(output);
        }

        private static bool Validate(XmlAttributeType value)
        {
            switch (value)
            {
                case XmlAttributeType.Type:
                    return true;
                default:
                    return false;
            }
        }
    }

    public static class XmlTargetTypeHelper
    {
        /// <summary>
        /// Linux and Ssh map to SSH, Vcenter maps to VMware, and Local and Windows map to WMI. An
        /// invalid value also falls back to WMI.
        /// </summary>
        public static TargetProtocol GetProtocol(XmlTargetType value)
        {
            if (Validate(value))
            {
                switch (value)
                {
                    case XmlTargetType.Linux:
                    case XmlTargetType.Ssh:
                        return TargetProtocol.PLOG_ADD_TARGET_SSH;
                    case XmlTargetType.Vcenter:
                        return TargetProtocol.PLOG_ADD_TARGET_VMWARE;
                    case XmlTargetType.Local:
                    case XmlTargetType.Windows:
                        return TargetProtocol.PLOG_ADD_TARGET_WMI;
                }
            }

            return TargetProtocol.PLOG_ADD_TARGET_WMI;
        }

        /// <summary>
        /// Local maps to LOCAL and every other valid type maps to REMOTE. An invalid value gives
        /// UNKNOWN, which StartConnection skips.
        /// </summary>
        public static ConnectionType GetConnectionType(XmlTargetType value)
        {
            if (Validate(value))
            {
                switch (value)
                {
                    case XmlTargetType.Local:
                        return ConnectionType.LOCAL;
                    default:
                        return ConnectionType.REMOTE;
                }
            }

            return ConnectionType.UNKNOWN;
        }

        /// <summary>
        /// Case-insensitive, so "linux" and "Linux" both parse. Numeric strings also parse and are
        /// then checked by Validate.
        /// </summary>
        public static bool TryParse(string value, out XmlTargetType output)
        {
           Enum.TryParse(value, true, out output);
            return Validate(output);
        }

        private static bool Validate(XmlTargetType value)
        {
            switch (value)
            {
                case XmlTargetType.Local:
                case XmlTargetType.Linux:
                case XmlTargetType.Vcenter:
                case XmlTargetType.Windows:
                case XmlTargetType.Ssh:
                    return true;
                default:
                    return false;
            }
        }
    }

    public static class PreConfigSettingNodesHelper
    {
        public static PreConfigSettingNodes Parse(string value)
        {
            // Case-insensitive. A name not in the enum throws ArgumentException rather than
            // returning a default.
            return (PreConfigSettingNodes)Enum.Parse(typeof(PreConfigSettingNodes), value, true);
        }
    }
}
