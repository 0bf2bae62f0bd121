/*
 * Defines marker attributes that hold no logic of their own; four are empty flags, while
 * StringFormatMethodAttribute and ValueProviderAttribute each keep one string passed to their
 * constructor and return it unchanged through a read-only property.
 */
using System;
namespace Common.Annotations
{
    /// <summary>
    /// Without AllowMultiple, each target element can carry this attribute at most once.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Delegate | AttributeTargets.GenericParameter)]
    public sealed class CanBeNullAttribute : Attribute {}

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Delegate | AttributeTargets.GenericParameter)]
    public sealed class NotNullAttribute : Attribute {}

    /// <summary>
    /// Unlike the two flags above, the item variants cannot be placed on classes, interfaces,
    /// events or generic parameters.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Delegate)]
    public sealed class ItemNotNullAttribute : Attribute {}

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Delegate)]
    public sealed class ItemCanBeNullAttribute : Attribute {}

    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Delegate)]
    public sealed class StringFormatMethodAttribute : Attribute
    {
        private readonly string formatParamName;

        /// <summary>
        /// The argument is stored as given; the NotNull mark performs no check, so null would pass
        /// through.
        /// </summary>
        public StringFormatMethodAttribute([NotNull] string formatParameterName)
        {
            formatParamName = formatParameterName;
        }

        [NotNull]
        public string FormatParameterName { get { return formatParamName; } }
    }
    
    /// <summary>
    /// AllowMultiple lets one member name several providers, each as a separate instance.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, AllowMultiple = true)]
    public sealed class ValueProviderAttribute : Attribute
    {
        private readonly string providerName;

        public ValueProviderAttribute([NotNull] string name) {
            providerName = name;
        }

        [NotNull]
        public string Name { get { return providerName; } }
    }
}
