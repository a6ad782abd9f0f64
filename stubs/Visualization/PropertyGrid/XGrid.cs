// Stand-in for the host program's framework, written from the project's callers: torneTec.Visualization.PropertyGrid.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using torneTec.Common.UndoService;

namespace torneTec.Visualization.PropertyGrid
{
    /// <summary>
    /// The host's property grid: shows an object through a <see cref="GridObjectDescriptor"/>, so lists
    /// appear as rows, bindings make properties read-only and change events refresh the view.
    /// </summary>
    public class XGrid : global::System.Windows.Forms.PropertyGrid
    {
        private readonly List<object> watched = new List<object>();
        private bool isReadOnly;

        /// <summary>Creates an empty grid.</summary>
        public XGrid()
        {
            PropertySort = PropertySort.Categorized;
            SelectedGridItemChanged += OnSelectedRowChanged;
        }

        /// <summary>Background colour of the value cells.</summary>
        public Color CellBackgroundColor { get { return ViewBackColor; } set { ViewBackColor = value; } }

        /// <summary>Where the grid takes its display settings from.</summary>
        public DisplayMode DisplayMode { get; set; }

        /// <summary>Height of the description footer.</summary>
        public int FooterHeight { get; set; }

        /// <summary>Whether the description footer is shown.</summary>
        public bool FooterVisible { get { return HelpVisible; } set { HelpVisible = value; } }

        /// <summary>Whether the tool bar header is shown.</summary>
        public bool HeaderVisible { get { return ToolbarVisible; } set { ToolbarVisible = value; } }

        /// <summary>Makes every shown property read-only.</summary>
        public bool IsReadOnly
        {
            get { return isReadOnly; }
            set { isReadOnly = value; if (SelectedObject != null) Refresh(); }
        }

        /// <summary>Whether the expanded state of rows is kept.</summary>
        public bool IsStoreExpandableStateActive { get; set; }

        /// <summary>Counts the values changed in the grid.</summary>
        public int PropertyChangeCounter { get; set; }

        /// <summary>Background colour of table cells.</summary>
        public Color TableCellBackgroundColor { get; set; }

        /// <summary>The undo stack of the edits; may be null.</summary>
        public UndoStack UndoStack { get; set; }

        /// <summary>How the grid is placed in its host.</summary>
        public ViewMode ViewMode { get; set; }

        /// <summary>Whether serial numbers are shown.</summary>
        public bool ViewSerial { get; set; }

        /// <summary>The object last given to <see cref="SetSelectedObject"/>.</summary>
        public object ShownObject { get; private set; }

        /// <summary>How often a change event of the shown object refreshed the grid.</summary>
        public int RefreshCount { get; private set; }

        /// <summary>Shows <paramref name="obj"/> (null clears the grid) with the undo stack <paramref name="undo"/>.</summary>
        public void SetSelectedObject(object obj, UndoStack undo)
        {
            Unwatch();
            UndoStack = undo;
            ShownObject = obj;
            if (obj != null)
            {
                // The shown object and its lists or notifying members refresh the grid.
                Watch(obj);
                foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(obj))
                {
                    if (typeof(INotifyObjectChanged).IsAssignableFrom(property.PropertyType) || typeof(INotifyListChanged).IsAssignableFrom(property.PropertyType))
                    {
                        Watch(property.GetValue(obj));
                    }
                }
            }
            SelectedObject = obj == null ? null : new GridObjectDescriptor(obj, this);
        }

        /// <summary>The browsable top-level rows of the shown object, as the grid shows them.</summary>
        public PropertyDescriptorCollection GetShownProperties()
        {
            GridObjectDescriptor shown = SelectedObject as GridObjectDescriptor;
            return shown == null ? PropertyDescriptorCollection.Empty : shown.GetProperties(new Attribute[] { BrowsableAttribute.Yes });
        }

        /// <summary>Counts an edit made in the grid.</summary>
        protected override void OnPropertyValueChanged(PropertyValueChangedEventArgs e)
        {
            PropertyChangeCounter++;
            base.OnPropertyValueChanged(e);
        }

        /// <summary>Stops listening to the shown object.</summary>
        protected override void Dispose(bool disposing)
        {
            Unwatch();
            base.Dispose(disposing);
        }

        private void Watch(object target)
        {
            if (target is INotifyObjectChanged objectChanged)
            {
                objectChanged.ObjectChanged += OnShownObjectChanged;
            }
            if (target is INotifyListChanged listChanged)
            {
                listChanged.ListChanged += OnShownObjectChanged;
            }
            watched.Add(target);
        }

        private void Unwatch()
        {
            foreach (object target in watched)
            {
                if (target is INotifyObjectChanged objectChanged)
                {
                    objectChanged.ObjectChanged -= OnShownObjectChanged;
                }
                if (target is INotifyListChanged listChanged)
                {
                    listChanged.ListChanged -= OnShownObjectChanged;
                }
            }
            watched.Clear();
        }

        private void OnShownObjectChanged(object sender, EventArgs e)
        {
            if (IsHandleCreated && InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => OnShownObjectChanged(sender, e)));
                return;
            }
            RefreshCount++;
            Refresh();
        }

        private void OnSelectedRowChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
            // A selected row, or a property inside one, selects that row of its list.
            for (GridItem item = e.NewSelection; item != null; item = item.Parent)
            {
                if (item.PropertyDescriptor is ListRowDescriptor row)
                {
                    row.NotifySelected();
                    return;
                }
            }
        }
    }

    /// <summary>What the grid shows in place of an object: its properties as <see cref="BoundPropertyDescriptor"/>s.</summary>
    public class GridObjectDescriptor : CustomTypeDescriptor
    {
        private readonly XGrid grid;

        /// <summary>Wraps <paramref name="target"/> for <paramref name="grid"/> (may be null).</summary>
        public GridObjectDescriptor(object target, XGrid grid)
            : base(TypeDescriptor.GetProvider(target).GetTypeDescriptor(target))
        {
            Target = target;
            this.grid = grid;
        }

        /// <summary>The shown object.</summary>
        public object Target { get; }

        /// <summary>The bound properties of the target, highest sort order first.</summary>
        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return BoundPropertyDescriptor.Bind(TypeDescriptor.GetProperties(Target, attributes), Target, grid);
        }

        /// <summary>The bound properties of the target.</summary>
        public override PropertyDescriptorCollection GetProperties() { return GetProperties(null); }

        /// <summary>
        /// The descriptor itself owns the properties (they are bound to the target), so a grid that
        /// stores the owner in place keeps showing the bound properties.
        /// </summary>
        public override object GetPropertyOwner(PropertyDescriptor pd) { return this; }

        /// <summary>A plain converter, so the grid asks for the bound properties.</summary>
        public override TypeConverter GetConverter() { return new TypeConverter(); }

        /// <summary>No default property.</summary>
        public override PropertyDescriptor GetDefaultProperty() { return null; }
    }

    /// <summary>
    /// A property of one owner object; read-only while the grid is, the property is, or its
    /// <see cref="DependencyInvokeBindingAttribute"/> flag differs from the bound value.
    /// </summary>
    public class BoundPropertyDescriptor : PropertyDescriptor
    {
        private readonly PropertyDescriptor inner;
        private readonly XGrid grid;

        /// <summary>Binds <paramref name="inner"/> to <paramref name="owner"/>.</summary>
        public BoundPropertyDescriptor(PropertyDescriptor inner, object owner, XGrid grid)
            : base(inner)
        {
            this.inner = inner;
            this.grid = grid;
            Owner = owner;
        }

        /// <summary>The object whose property this is.</summary>
        public object Owner { get; }

        public override Type ComponentType { get { return inner.ComponentType; } }
        public override Type PropertyType { get { return inner.PropertyType; } }
        public override bool IsReadOnly { get { return (grid != null && grid.IsReadOnly) || inner.IsReadOnly || !IsBindingSatisfied(); } }
        public override object GetValue(object component) { return inner.GetValue(Owner); }
        public override void SetValue(object component, object value) { inner.SetValue(Owner, value); }
        public override bool CanResetValue(object component) { return !IsReadOnly && inner.CanResetValue(Owner); }
        public override void ResetValue(object component) { inner.ResetValue(Owner); }
        public override bool ShouldSerializeValue(object component) { return inner.ShouldSerializeValue(Owner); }
        public override object GetEditor(Type editorBaseType) { return inner.GetEditor(editorBaseType); }

        /// <summary>
        /// Rows for a list, bound children for an object whose declared type or own class is
        /// expandable, else the property's converter.
        /// </summary>
        public override TypeConverter Converter
        {
            get
            {
                if (typeof(IPropertyGridBaseList).IsAssignableFrom(PropertyType))
                {
                    return new ListRowsConverter(grid);
                }
                TypeConverter converter = inner.Converter;
                if (converter.GetType() == typeof(ExpandableObjectConverter))
                {
                    return new BoundObjectConverter(null, grid);
                }
                // A value declared as an interface or base type expands when its own class does.
                object value = PropertyType.IsValueType ? null : inner.GetValue(Owner);
                return value != null && TypeDescriptor.GetConverter(value).GetType() == typeof(ExpandableObjectConverter) ? new BoundObjectConverter(null, grid) : converter;
            }
        }

        /// <summary>The rows the grid shows below this one; <paramref name="instance"/> is the value, null reads it.</summary>
        public override PropertyDescriptorCollection GetChildProperties(object instance, Attribute[] filter)
        {
            TypeConverter converter = Converter;
            object value = instance ?? GetValue(Owner);
            return value != null && converter.GetPropertiesSupported() ? converter.GetProperties(null, value, filter) : PropertyDescriptorCollection.Empty;
        }

        /// <summary>Binds <paramref name="properties"/> to <paramref name="owner"/>, highest sort order first.</summary>
        internal static PropertyDescriptorCollection Bind(PropertyDescriptorCollection properties, object owner, XGrid grid)
        {
            return new PropertyDescriptorCollection(properties.Cast<PropertyDescriptor>()
                .OrderByDescending(p => (p.Attributes[typeof(SortOrderAttribute)] as SortOrderAttribute)?.Order ?? 0)
                .Select(p => (PropertyDescriptor)new BoundPropertyDescriptor(p, owner, grid))
                .ToArray(), true);
        }

        private bool IsBindingSatisfied()
        {
            DependencyInvokeBindingAttribute binding = Attributes[typeof(DependencyInvokeBindingAttribute)] as DependencyInvokeBindingAttribute;
            if (binding == null || Owner == null)
            {
                return true;
            }
            PropertyInfo flag = FindBool(inner.ComponentType, binding.PropertyName) ?? FindBool(Owner.GetType(), binding.PropertyName);
            // A binding to a property that does not exist leaves the property editable.
            return flag == null || (bool)flag.GetValue(Owner, null) == binding.Value;
        }

        private static PropertyInfo FindBool(Type type, string name)
        {
            return type?.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(p => p.Name == name && p.PropertyType == typeof(bool) && p.CanRead && p.GetIndexParameters().Length == 0);
        }
    }

    /// <summary>One item of an <see cref="IPropertyGridBaseList"/>: a read-only row named by the item's ToString.</summary>
    public class ListRowDescriptor : PropertyDescriptor
    {
        private readonly XGrid grid;

        /// <summary>The row of item <paramref name="index"/> of <paramref name="list"/>.</summary>
        public ListRowDescriptor(IPropertyGridBaseList list, int index, XGrid grid)
            : base("[" + index.ToString(CultureInfo.InvariantCulture) + "]", null)
        {
            List = list;
            Index = index;
            Item = list.Item(index);
            this.grid = grid;
        }

        /// <summary>The list of the row.</summary>
        public IPropertyGridBaseList List { get; }

        /// <summary>The zero based index of the row.</summary>
        public int Index { get; }

        /// <summary>The item shown in the row.</summary>
        public object Item { get; }

        public override string DisplayName { get { return Item?.ToString() ?? Name; } }
        public override Type ComponentType { get { return List.GetType(); } }
        public override Type PropertyType { get { return List.ListItemType ?? Item?.GetType() ?? typeof(object); } }
        public override bool IsReadOnly { get { return true; } }
        public override TypeConverter Converter { get { return new BoundObjectConverter(List.ListItemType, grid); } }
        public override object GetValue(object component) { return Item; }
        public override void SetValue(object component, object value) { throw new NotSupportedException("A list row cannot be replaced."); }
        public override bool CanResetValue(object component) { return false; }
        public override void ResetValue(object component) { }
        public override bool ShouldSerializeValue(object component) { return false; }

        /// <summary>The item's properties of the list's item type, as the grid shows them.</summary>
        public override PropertyDescriptorCollection GetChildProperties(object instance, Attribute[] filter)
        {
            return Converter.GetProperties(null, instance ?? Item, filter ?? new Attribute[] { BrowsableAttribute.Yes });
        }

        /// <summary>Tells the list that this row is selected.</summary>
        public void NotifySelected()
        {
            (List as ISelectionChangedCallback)?.SelectionChanged(new[] { Index });
        }
    }

    /// <summary>Shows the items of a list as rows.</summary>
    internal sealed class ListRowsConverter : ExpandableObjectConverter
    {
        private readonly XGrid grid;

        internal ListRowsConverter(XGrid grid) { this.grid = grid; }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            IPropertyGridBaseList list = value as IPropertyGridBaseList;
            return list == null ? PropertyDescriptorCollection.Empty : new PropertyDescriptorCollection(
                Enumerable.Range(0, list.Count).Select(i => (PropertyDescriptor)new ListRowDescriptor(list, i, grid)).ToArray(), true);
        }
    }

    /// <summary>Shows the bound properties of a value, those of <c>viewType</c> when given and the value is one.</summary>
    internal sealed class BoundObjectConverter : ExpandableObjectConverter
    {
        private readonly Type viewType;
        private readonly XGrid grid;

        internal BoundObjectConverter(Type viewType, XGrid grid)
        {
            this.viewType = viewType;
            this.grid = grid;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            if (value == null)
            {
                return PropertyDescriptorCollection.Empty;
            }
            PropertyDescriptorCollection properties = viewType != null && viewType.IsInstanceOfType(value)
                ? TypeDescriptor.GetProperties(viewType, attributes) : TypeDescriptor.GetProperties(value, attributes);
            return BoundPropertyDescriptor.Bind(properties, value, grid);
        }
    }
}
