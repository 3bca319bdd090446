/*
 * Pairs a type with the AssetTypeAttribute found on it; a plain holder with settable properties.
 */
using System;

namespace DpackCollector.Utility.Attributes
{
    public sealed class AssetTypeValues
    {
        public Type AssetTypeType { get; set; }
        public AssetTypeAttribute AssetTypeAttribute { get; set; }
    }
}
