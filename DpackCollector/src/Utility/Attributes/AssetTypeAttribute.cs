/*
 * Marks a class with its collection type, category, display mode and whether it can be disabled.
 */
using DpackCollector.Utility.Enums;
using System;

namespace DpackCollector.Utility.Attributes
{
    /// <summary>
    /// At most one such attribute is allowed per class, and only on classes.
    /// </summary>
    [AttributeUsage( AttributeTargets.Class, AllowMultiple = false )]
    public sealed class AssetTypeAttribute : Attribute
    {
        /// <summary>
        /// Display mode defaults to None and canBeDisabled to false. The setters are private, so
        /// these values are fixed when the attribute is created and cannot be set as named
        /// arguments.
        /// </summary>
        public AssetTypeAttribute( CollectionType assetType, CollectionCategory categoryType, AssetTypeDisplayMode displayMode = AssetTypeDisplayMode.None, bool canBeDisabled = false )
        {
            this.AssetType = assetType;
            this.CategoryType = categoryType;
            this.DisplayMode = displayMode;
            this.CanBeDisabled = canBeDisabled;
        }

        public CollectionType AssetType { get; private set; }
        public CollectionCategory CategoryType { get; private set; }
        public AssetTypeDisplayMode DisplayMode { get; private set; }
        public Boolean CanBeDisabled { get; private set; }
    }
}
