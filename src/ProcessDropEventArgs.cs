using System;
using System.Windows;
using System.Collections.ObjectModel;

namespace Product_Configuration_Tool
{
    /// <summary>
    /// These are event data for a drop inside the TreeView. Effects starts as DragDropEffects.None
    /// until a handler sets it.
    /// </summary>
    public class ProcessDropEventArgs<ItemType> : EventArgs where ItemType : class
    {
        #region Constructor

        /// <summary>
        /// The constructor is internal, so only code in this assembly creates these arguments.
        /// Handlers only read them, except for Effects.
        /// </summary>
        internal ProcessDropEventArgs(
            ObservableCollection<ItemType> itemsSource,
            ItemType dataItem, int oldIndex, int newIndex,
            DragDropEffects allowedEffects)
        {
            this.itemsSource = itemsSource;
            this.dataItem = dataItem;
            this.oldIndex = oldIndex;
            this.newIndex = newIndex;
            this.allowedEffects = allowedEffects;
        }
        #endregion // Constructor

        #region Public Properties

        /// <summary>
        /// The ItemsSource property of the TreeView.
        /// </summary>
        public ObservableCollection<ItemType> ItemsSource
        {
            get { return this.itemsSource; }
        }

        /// <summary>
        /// The data item being dropped.
        /// </summary>
        public ItemType DataItem
        {
            get { return this.dataItem; }
        }

        /// <summary>
        /// The current index of the data item being dropped.
        /// </summary>
        public int OldIndex
        {
            // OldIndex and NewIndex are positions in ItemsSource.
            get { return this.oldIndex; }
        }

        /// <summary>
        /// The target index for the data item.  
        /// </summary>
        public int NewIndex
        {
            get { return this.newIndex; }
        }

        /// <summary>
        /// Returns the effects allowed for the current drop operation.
        ///  
        /// This property would be useful when doing a drag and drop between
        /// applications. If the allowed effect is 'Move', then the event 
        /// handler can remove the item from this treeview's ItemsSource
        /// after it has been added at the target index.
        /// </summary>
        public DragDropEffects AllowedEffects
        {
            get { return this.allowedEffects; }
        }

        /// <summary>
        /// Gets/sets the effect performed on the data item.
        /// </summary>
        public DragDropEffects Effects
        {
            // This is the only property a handler can write, and it reports what the drop did.
            get { return this.effects; }
            set { this.effects = value; }
        }

        #endregion

        #region Private Fields

        ObservableCollection<ItemType> itemsSource;
        ItemType dataItem;
        int oldIndex;
        int newIndex;
        DragDropEffects allowedEffects;
        DragDropEffects effects;

        #endregion // Private Fields
    }
}
