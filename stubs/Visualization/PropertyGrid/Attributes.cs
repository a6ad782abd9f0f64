// Stand-in for the host program's framework, written from the project's callers: torneTec.Visualization.PropertyGrid.
using System;
using System.ComponentModel;
using System.Reflection;

namespace torneTec.Visualization.PropertyGrid
{
    /// <summary>
    /// Looks up the text of a resource key in a resource class of this assembly.
    /// </summary>
    internal static class LocalizableText
    {
        /// <summary>
        /// Returns the static string property <paramref name="key"/> of the class named
        /// <paramref name="resourceClass"/>, or the key itself when there is none.
        /// </summary>
        internal static string Resolve(string key, string resourceClass)
        {
            if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(resourceClass))
            {
                return key;
            }

            Type type = Assembly.GetExecutingAssembly().GetType(resourceClass, false);
            PropertyInfo property = type?.GetProperty(key, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
            if (property == null || property.PropertyType != typeof(string))
            {
                return key;
            }

            try
            {
                string text = (string)property.GetValue(null, null);
                return string.IsNullOrEmpty(text) ? key : text;
            }
            catch (TargetInvocationException)
            {
                // A resource class whose resources cannot be read falls back to the key.
                return key;
            }
        }
    }

    /// <summary>
    /// Display name taken from a resource class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.Event)]
    public sealed class LocalizableDisplayNameAttribute : DisplayNameAttribute
    {
        /// <summary>
        /// Creates the attribute for <paramref name="key"/> of <paramref name="resourceClass"/>.
        /// </summary>
        public LocalizableDisplayNameAttribute(string key, string resourceClass, string assembly)
            : base(LocalizableText.Resolve(key, resourceClass))
        {
        }
    }

    /// <summary>
    /// Description taken from a resource class.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class LocalizableDescriptionAttribute : DescriptionAttribute
    {
        /// <summary>
        /// Creates the attribute for <paramref name="key"/> of <paramref name="resourceClass"/>.
        /// </summary>
        public LocalizableDescriptionAttribute(string key, string resourceClass, string assembly)
            : base(LocalizableText.Resolve(key, resourceClass))
        {
        }
    }

    /// <summary>
    /// Category taken from a resource class, with an order among the categories.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class LocalizableCategoryAttribute : CategoryAttribute
    {
        /// <summary>
        /// Creates the attribute for <paramref name="key"/> of <paramref name="resourceClass"/> with order 0.
        /// </summary>
        public LocalizableCategoryAttribute(string key, string resourceClass, string assembly)
            : this(key, resourceClass, assembly, 0)
        {
        }

        /// <summary>
        /// Creates the attribute for <paramref name="key"/> of <paramref name="resourceClass"/>.
        /// </summary>
        public LocalizableCategoryAttribute(string key, string resourceClass, string assembly, int order)
            : base(LocalizableText.Resolve(key, resourceClass))
        {
            Order = order;
        }

        /// <summary>The order of the category.</summary>
        public int Order { get; }

        /// <summary>
        /// The text is already resolved, so no further localization applies.
        /// </summary>
        protected override string GetLocalizedString(string value)
        {
            return null;
        }
    }

    /// <summary>
    /// Order of a property among its siblings; higher values come first.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class SortOrderAttribute : Attribute
    {
        /// <summary>
        /// Creates the attribute with <paramref name="order"/>.
        /// </summary>
        public SortOrderAttribute(int order)
        {
            Order = order;
        }

        /// <summary>The order value.</summary>
        public int Order { get; }
    }

    /// <summary>
    /// Makes a property editable only while a bool property of the same object has a given value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class DependencyInvokeBindingAttribute : Attribute
    {
        /// <summary>
        /// Binds to the bool property <paramref name="propertyName"/>; editable while it equals <paramref name="value"/>.
        /// </summary>
        public DependencyInvokeBindingAttribute(string propertyName, bool value)
        {
            PropertyName = propertyName;
            Value = value;
        }

        /// <summary>The name of the bool property.</summary>
        public string PropertyName { get; }

        /// <summary>The value that makes the property editable.</summary>
        public bool Value { get; }
    }

    /// <summary>
    /// Shows an expandable property expanded.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Class)]
    public sealed class ExpandedAttribute : Attribute
    {
        /// <summary>
        /// Creates the attribute.
        /// </summary>
        public ExpandedAttribute(bool expanded)
        {
            Expanded = expanded;
        }

        /// <summary>Whether the property starts expanded.</summary>
        public bool Expanded { get; }
    }
}
