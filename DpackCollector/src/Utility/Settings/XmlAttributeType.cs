using System;

namespace DpackCollector.Utility.Settings
{
    /// <summary>
    /// XML attribute names used by settings; only Type besides None.
    /// </summary>
    public enum XmlAttributeType
    {
        None,
        Type
    }
}
