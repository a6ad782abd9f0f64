// Stand-in for the host program's framework, written from the project's callers: torneTec.Visualization.PropertyGrid.
using System;

namespace torneTec.Visualization.PropertyGrid
{
    /// <summary>
    /// Handles a change of an object shown in the property grid.
    /// </summary>
    public delegate void ObjectChangedEventHandler(object sender, EventArgs e);

    /// <summary>
    /// An object that tells the property grid about changes of its properties.
    /// </summary>
    public interface INotifyObjectChanged
    {
        /// <summary>
        /// Raised after a property of the object changed.
        /// </summary>
        event ObjectChangedEventHandler ObjectChanged;
    }

    /// <summary>
    /// A list that the property grid shows as one expandable row per item.
    /// </summary>
    public interface IPropertyGridBaseList
    {
        /// <summary>
        /// The number of items.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// The item at the zero based <paramref name="index"/>.
        /// </summary>
        object Item(int index);

        /// <summary>
        /// The type whose properties the grid shows for each item.
        /// </summary>
        Type ListItemType { get; }
    }

    /// <summary>
    /// A list that tells the property grid about changes of its items.
    /// </summary>
    public interface INotifyListChanged
    {
        /// <summary>
        /// Raised after the items changed.
        /// </summary>
        event EventHandler ListChanged;
    }

    /// <summary>
    /// A list that the property grid tells which of its rows are selected.
    /// </summary>
    public interface ISelectionChangedCallback
    {
        /// <summary>
        /// Called with the zero based indices of the selected rows.
        /// </summary>
        void SelectionChanged(int[] indices);
    }

    /// <summary>
    /// An object that limits the enum values the grid offers for its properties.
    /// </summary>
    public interface IRestrictEnumeration
    {
        /// <summary>
        /// True if <paramref name="enumValue"/> of <paramref name="enumType"/> may be chosen for <paramref name="propertyName"/>.
        /// </summary>
        bool IsValidEnumValue(string propertyName, Type enumType, object enumValue);
    }

    /// <summary>
    /// Where the grid takes its display settings from.
    /// </summary>
    public enum DisplayMode
    {
        /// <summary>The grid's own settings.</summary>
        Local
    }

    /// <summary>
    /// How the grid is placed in its host.
    /// </summary>
    public enum ViewMode
    {
        /// <summary>Embedded in a page or dialog.</summary>
        Integrated
    }
}
