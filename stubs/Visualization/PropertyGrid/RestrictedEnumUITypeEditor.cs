// Stand-in for the host program's framework, written from the project's callers: torneTec.Visualization.PropertyGrid.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace torneTec.Visualization.PropertyGrid
{
    /// <summary>
    /// Drop-down editor for an enum property that offers only the values the edited object's
    /// <see cref="IRestrictEnumeration"/> accepts.
    /// </summary>
    public class RestrictedEnumUITypeEditor : UITypeEditor
    {
        /// <summary>
        /// The editor shows a drop-down list.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// Shows the allowed values in a list and returns the one chosen.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            return EditorDropDown.Show(provider, GetAllowedValues(context), value);
        }

        /// <summary>
        /// The allowed values for the property of the context: its instance and property descriptor.
        /// </summary>
        public static object[] GetAllowedValues(ITypeDescriptorContext context)
        {
            if (context == null || context.PropertyDescriptor == null)
            {
                return new object[0];
            }

            object instance = context.Instance;
            GridObjectDescriptor shown = instance as GridObjectDescriptor;
            if (shown != null)
            {
                instance = shown.Target;
            }

            return GetAllowedValues(instance, context.PropertyDescriptor.Name, context.PropertyDescriptor.PropertyType);
        }

        /// <summary>
        /// The distinct values of <paramref name="enumType"/> that <paramref name="instance"/> accepts
        /// for <paramref name="propertyName"/>; every value when it is no <see cref="IRestrictEnumeration"/>.
        /// </summary>
        public static object[] GetAllowedValues(object instance, string propertyName, Type enumType)
        {
            if (enumType == null || !enumType.IsEnum)
            {
                return new object[0];
            }

            IRestrictEnumeration restriction = instance as IRestrictEnumeration;
            return Enum.GetValues(enumType)
                .Cast<object>()
                .Distinct()
                .Where(value => restriction == null || restriction.IsValidEnumValue(propertyName, enumType, value))
                .ToArray();
        }
    }

    /// <summary>
    /// Shows a list of values in the drop-down of a grid editor.
    /// </summary>
    internal static class EditorDropDown
    {
        /// <summary>
        /// Shows <paramref name="values"/> and returns the one chosen, or <paramref name="current"/>.
        /// </summary>
        internal static object Show(IServiceProvider provider, IEnumerable<object> values, object current)
        {
            IWindowsFormsEditorService service = provider?.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            object[] items = values.ToArray();
            if (service == null || items.Length == 0)
            {
                return current;
            }

            using (ListBox list = new ListBox())
            {
                list.BorderStyle = BorderStyle.None;
                list.Items.AddRange(items);
                list.SelectedItem = current;
                list.Height = Math.Min(items.Length, 12) * list.ItemHeight + 4;
                list.Click += (sender, e) => service.CloseDropDown();
                list.KeyDown += (sender, e) =>
                {
                    if (e.KeyCode == Keys.Enter)
                    {
                        service.CloseDropDown();
                    }
                };
                service.DropDownControl(list);
                return list.SelectedItem ?? current;
            }
        }
    }
}
