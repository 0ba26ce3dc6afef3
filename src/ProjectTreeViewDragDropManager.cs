using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Linq;
using Product_Configuration_Tool.DataAccess;
using Product_Configuration_Tool.DataModel;
using System.Collections.ObjectModel;
using System.Windows.Media;
using System.Collections.Generic;
using static Product_Configuration_Tool.AProject;
using Microsoft.Win32;
using System.Collections;
using System.Timers;
using GalaSoft.MvvmLight;
using System.Data.SQLite;

namespace Product_Configuration_Tool
{
    /// <summary>
    /// A helper class that handles drag and drop in the project TreeView,
    /// including a visual indicator of the item being dragged.
    /// </summary>
    public class ProjectTreeViewDragDropManager<ItemType> where ItemType : class
    {
        #region User Controllable Properties

        /// <summary>
        /// The opacity, where 0 is completely transparent and 1 is completely opaque, of the visual
        /// representation of the item being dragged.  Valid values are from 0 to 1.  This does not
        /// apply if ShowDragAdorner is False.  The default value is 0.7.
        /// </summary>
        public double DragAdornerOpacity
        {
            // The setter refuses changes during a drag because the adorner's opacity is set only
            // once, when the drag starts.
            get { return dragAdornerOpacity; }
            set
            {
                if (this.IsDragInProgress)
                    throw new InvalidOperationException(
                        "Cannot set the DragAdornerOpacity property during a drag operation.");

                // Both ends are inclusive. 0 is accepted but makes ShowDragAdornerResolved false,
                // so no adorner is built.
                if (value < 0.0 || value > 1.0)
                    throw new ArgumentOutOfRangeException(
                        "DragAdornerOpacity", value, "Must be between 0 and 1.");

                dragAdornerOpacity = value;
            }
        }

        /// <summary>
        /// Returns true if a drag is currently in progress.
        /// </summary>
        public bool IsDragInProgress
        {
            get
            {
                return isDragInProgress;
            }
            private set
            {
                isDragInProgress = value;
            }
        }

        /// <summary>
        /// The TreeView to enable drag/drop on.  It's get accessor will
        /// return null if drag/drop has not yet been enabled via the
        /// Initialize method.
        /// </summary>
        public TreeView TreeView
        {
            get { return treeView; }
            set
            {
                if (this.IsDragInProgress)
                    throw new InvalidOperationException(
                        "Cannot set the TreeView property during a drag operation.");

                #region Unhook From Current TreeView

                // Handlers are detached from the old TreeView before being attached to the new
                // one. This way a control that is set twice, or swapped, never runs each handler
                // more than once. Setting null just detaches.
                if (treeView != null)
                {
                    treeView.PreviewMouseLeftButtonDown -= treeView_PreviewMouseLeftButtonDown;
                    treeView.PreviewMouseMove -= treeView_PreviewMouseMove;

                    treeView.DragOver -= treeView_DragOver;
                    treeView.DragLeave -= treeView_DragLeave;
                    treeView.DragEnter -= treeView_DragEnter;
                    treeView.Drop -= treeView_Drop;
                }

                #endregion // Unhook From Current TreeView

                treeView = value;

                #region Hook Into New TreeView

                if (treeView != null)
                {
                    // WPF raises DragEnter, DragOver and Drop on an element only when AllowDrop is
                    // true, so it is forced on here.
                    if (!treeView.AllowDrop)
                        treeView.AllowDrop = true;

                    treeView.PreviewMouseLeftButtonDown += treeView_PreviewMouseLeftButtonDown;
                    treeView.PreviewMouseMove += treeView_PreviewMouseMove;

                    treeView.DragOver += treeView_DragOver;
                    treeView.DragLeave += treeView_DragLeave;
                    treeView.DragEnter += treeView_DragEnter;
                    treeView.Drop += treeView_Drop;
                }

                #endregion // Hook Into New TreeView
            }
        }

        /// <summary>
        /// Set this to false to prevent the dragged item from being
        /// represented by an image which moves with the mouse cursor,
        /// during a drag operation.  The default value is true.
        /// </summary>
        public bool ShowDragAdorner
        {
            get { return this.showDragAdorner; }
            set
            {
                if (this.IsDragInProgress)
                    throw new InvalidOperationException(
                        "Cannot set the ShowDragAdorner property during a drag operation.");

                this.showDragAdorner = value;
            }
        }

        #endregion // User Controllable Properties
        #region Construction

        /// <summary>
        /// Initializes a new instance of ProjectTreeViewDragDropManager.
        /// </summary>
        public ProjectTreeViewDragDropManager()
        {
            this.canInitiateDrag = false;
            this.dragAdornerOpacity = 0.7;
            this.indexToSelect = -1;
            this.showDragAdorner = true;
        }

        /// <summary>
        /// Initializes a new instance of ProjectTreeViewDragDropManager.
        /// </summary>
        public ProjectTreeViewDragDropManager(TreeView treeView)
            : this()
        {
            this.TreeView = treeView;
        }

        /// <summary>
        /// Initializes a new instance of ProjectTreeViewDragDropManager.
        /// </summary>
        public ProjectTreeViewDragDropManager(
            TreeView treeView, double dragAdornerOpacity)
            : this(treeView)
        {
            // This goes through the property rather than the field, so a value outside 0..1 throws
            // from the constructor too.
            this.DragAdornerOpacity = dragAdornerOpacity;
        }

        /// <summary>
        /// Initializes a new instance of ProjectTreeViewDragDropManager.
        /// </summary>
        public ProjectTreeViewDragDropManager(
            TreeView treeView, bool showDragAdorner)
            : this(treeView)
        {
            this.ShowDragAdorner = showDragAdorner;
        }

        #endregion // Construction
        #region Private Helpers

        #region CanStartDragOperation

        /// <summary>
        /// Returns true if the mouse is currently positioned on an item
        /// in the TreeView and a drag is allowed to be started.
        /// </summary>
        bool CanStartDragOperation
        {
            get
            {
                // Are we initiating a drag-drop?
                if (Mouse.LeftButton != MouseButtonState.Pressed)
                    return false;

                // This is cleared once a drag starts, and set again only by the next left-button
                // press on an item. So holding the button and moving further never starts a second
                // drag.
                if (!canInitiateDrag)
                    return false;

                // No item was selected?
                if (indexToSelect == -1)
                    return false;

                // Make sure enough cursor movement has happened to start the drag
                if (!this.HasCursorLeftDragThreshold)
                    return false;

                return true;
            }
        }

        #endregion // CanStartDragOperation

        #region FinishDragOperation

        /// <summary>
        /// Handles the cleanup work necessary once the drag-and-drop operation is complete.
        /// </summary>
        /// <param name="draggedItem">The TreeViewItem underneath the cursor at the start of the operation.</param>
        /// <param name="adornerLayer">The AdornerLayer that was being used for the drag operation.</param>
        void FinishDragOperation(TreeViewItem draggedItem, AdornerLayer adornerLayer)
        {
            // The drag flags are cleared before the adorner is removed, so styles bound to the
            // attached properties stop highlighting even when no adorner was shown.
            TreeViewItemDragState.SetIsBeingDragged(draggedItem, false);
            this.IsDragInProgress = false;

            // Let everyone know not to highlight anything anymore
            this.ItemUnderDragCursor = null;

            // Remove the drag adorner from the adorner layer
            if (adornerLayer != null)
            {
                adornerLayer.Remove(dragAdorner);
                dragAdorner = null;
            }
        }

        #endregion // FinishDragOperation
        #region GetTreeViewItem

        /// <summary>
        /// Returns the TreeViewItem at the specified index.
        /// </summary>
        TreeViewItem GetTreeViewItem(int index)
        {
            // If the ItemContainerGenerator isn't in the ContainersGenerated state,
            // attempting to obtain the TreeViewItem container will fail.
            if (this.treeView.ItemContainerGenerator.Status != System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
                return null;

            // This uses the TreeView's own generator, so an index only reaches top-level items,
            // never nested TreeViewItems.
            return this.treeView.ItemContainerGenerator.ContainerFromIndex(index) as TreeViewItem;
        }

        /// <summary>
        /// Returns the TreeViewItem used to represent the specified data item.
        /// </summary>
        TreeViewItem GetTreeViewItem(ItemType dataItem)
        {
            // If the ItemContainerGenerator isn't in the ContainersGenerated state,
            // attempting to obtain the TreeViewItem container will fail.
            if (this.treeView.ItemContainerGenerator.Status != System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
                return null;

            return this.treeView.ItemContainerGenerator.ContainerFromItem(dataItem) as TreeViewItem;
        }

        #endregion // GetTreeViewItem

        #region HasCursorLeftDragThreshold

        /// <summary>
        /// Returns true if the mouse cursor has moved far enough from its position
        /// when MouseDown happened, so that a drag operation should commence.
        /// </summary>
        bool HasCursorLeftDragThreshold
        {
            get
            {
                // -1 means no item was under the cursor at the last left-button press.
                if (this.indexToSelect < 0)
                    return false;

                TreeViewItem item = this.GetTreeViewItem(this.indexToSelect);

                Rect bounds = VisualTreeHelper.GetDescendantBounds(item);
                Point ptInItem = this.treeView.TranslatePoint(this.ptMouseDown, item);

                // In case the cursor is at the very top or bottom of the TreeViewItem
                // then make the vertical threshold very large, otherwise the check
                // below of 'bounds.Contains(ptInItem)' will fail.
                double topOffset = Math.Abs(ptInItem.Y);
                double btmOffset = Math.Abs(bounds.Height - ptInItem.Y);
                double vertOffset = Math.Min(topOffset, btmOffset);

                // The threshold box is centred on the press point, so the cursor must move more
                // than one system minimum distance to either side. For example, a 4 px minimum
                // gives an 8 px wide box, so moving 5 px sideways starts the drag.
                double horizThreshold = SystemParameters.MinimumHorizontalDragDistance * 2;
                // A press 1 px below the item's top gives vertOffset 1 and a box 2 px tall, so 1
                // px of vertical movement is enough. A press in the middle uses the full system
                // minimum.
                double vertThreshold = Math.Min(SystemParameters.MinimumVerticalDragDistance, vertOffset) * 2;
                Size szThreshold = new Size(horizThreshold, vertThreshold);

                Rect rect = new Rect(this.ptMouseDown, szThreshold);
                rect.Offset(szThreshold.Width / -2, szThreshold.Height / -2);
                Point ptInTreeView = MouseUtilities.GetMousePosition(this.treeView);

                return !rect.Contains(ptInTreeView);
            }
        }

        #endregion // HasCursorLeftDragThreshold

        #region IndexUnderDragCursor

        /// <summary>
        /// Returns the index of the TreeViewItem underneath the
        /// drag cursor, or -1 if the cursor is not over a TreeViewItem.
        /// </summary>
        int IndexUnderDragCursor
        {
            get
            {
                int index = -1;
                // Only top-level items are scanned, and the first one whose bounds contain the
                // cursor wins.
                for (int i = 0; i < this.treeView.Items.Count; ++i)
                {
                    TreeViewItem item = this.GetTreeViewItem(i);
                    if (this.IsMouseOver(item))
                    {
                        index = i;
                        break;
                    }
                }
                return index;
            }
        }

        #endregion // IndexUnderDragCursor

        #region InitializeAdornerLayer

        /// <summary>
        /// Initialize the AdornerLayer that will display the drag adorner.
        /// </summary>
        AdornerLayer InitializeAdornerLayer(TreeViewItem itemToDrag)
        {
            // Create a brush which will paint the TreeViewItem onto
            // a visual in the adorner layer.
            VisualBrush brush = new VisualBrush(itemToDrag);

            // Create an element which displays the source item while it is dragged.
            dragAdorner = new DragAdorner(this.treeView, itemToDrag.RenderSize, brush);

            // Set the drag adorner's opacity.		
            this.dragAdorner.Opacity = this.DragAdornerOpacity;

            AdornerLayer layer = AdornerLayer.GetAdornerLayer(this.treeView);
            layer.Add(this.dragAdorner);

            // Save the location of the cursor when the left mouse button was pressed.
            this.ptMouseDown = MouseUtilities.GetMousePosition(this.treeView);

            return layer;
        }

        #endregion // InitializeAdornerLayer

        #region InitializeDragOperation

        /// <summary>
        /// Initializes the state necessary to initiate a drag and drop operation.
        /// </summary>
        void InitializeDragOperation(TreeViewItem itemToDrag)
        {
            this.IsDragInProgress = true;
            // Clearing this means the next mouse move cannot start another drag without a fresh
            // button press.
            this.canInitiateDrag = false;
            TreeViewItemDragState.SetIsBeingDragged(itemToDrag, true);
        }

        #endregion // InitializeDragOperation

        #region IsMouseOver

        /// <summary>
        /// Returns true if the mouse cursor is over the specfied element.
        /// </summary>
        bool IsMouseOver(Visual target)
        {
            // Descendant bounds are in the target's own coordinates, so the mouse position is also
            // taken relative to the target.
            Rect bounds = VisualTreeHelper.GetDescendantBounds(target);
            Point mousePos = MouseUtilities.GetMousePosition(target);
            return bounds.Contains(mousePos);
        }

        #endregion // IsMouseOver

        #region IsMouseOverScrollbar

        /// <summary>
        /// Returns true if the current mouse position is over a scrollbar in the tree view.
        /// </summary>
        bool IsMouseOverScrollbar
        {
            get
            {
                // This is checked on mouse down so that pressing on the scrollbar scrolls the tree
                // instead of arming a drag.
                Point ptMouse = MouseUtilities.GetMousePosition(this.treeView);
                HitTestResult res = VisualTreeHelper.HitTest(this.treeView, ptMouse);
                if (res == null)
                    return false;

                DependencyObject depObj = res.VisualHit;
                while (depObj != null)
                {
                    if (depObj is System.Windows.Controls.Primitives.ScrollBar)
                        return true;

                    // VisualTreeHelper works with objects of type Visual or Visual3D.
                    // If the current object is not derived from Visual or Visual3D,
                    // then use the LogicalTreeHelper to find the parent element.
                    if (depObj is Visual || depObj is System.Windows.Media.Media3D.Visual3D)
                        depObj = VisualTreeHelper.GetParent(depObj);
                    else
                        depObj = LogicalTreeHelper.GetParent(depObj);
                }

                return false;
            }
        }

        #endregion // IsMouseOverScrollbar

        #region ItemUnderDragCursor

        /// <summary>
        /// Gets/sets the data item underneath the drag cursor, if any.
        /// </summary>
        ItemType ItemUnderDragCursor
        {
            get { return this.itemUnderDragCursor; }
            set
            {
                // ItemType is constrained to class, so this is a reference comparison. Setting the
                // same item again does nothing.
                if (this.itemUnderDragCursor == value)
                    return;

                // The first pass handles the previous item under the cursor.
                // The second pass handles the new one.
                for (int i = 0; i < 2; ++i)
                {
                    if (i == 1)
                        this.itemUnderDragCursor = value;

                    if (this.itemUnderDragCursor != null)
                    {
                        TreeViewItem tvItem = this.GetTreeViewItem(this.itemUnderDragCursor);
                        if (tvItem != null)
                            TreeViewItemDragState.SetIsUnderDragCursor(tvItem, i == 1);
                    }
                }
            }
        }

        #endregion // ItemUnderDragCursor

        #region ShowDragAdornerResolved

        /// <summary>
        /// Returns true if the drag adorner should be visible during the drag operation.
        /// </summary>
        bool ShowDragAdornerResolved
        {
            get { return this.ShowDragAdorner && this.DragAdornerOpacity > 0.0; }
        }

        #endregion // ShowDragAdornerResolved

        #region UpdateDragAdornerLocation

        /// <summary>
        /// Updates the location of the drag adorner so that
        /// it tracks the mouse cursor.
        /// </summary>
        void UpdateDragAdornerLocation()
        {
            if (this.dragAdorner != null)
            {
                Point ptCursor = MouseUtilities.GetMousePosition(this.TreeView);

                // Horizontally, the adorner follows the cursor delta from drag start.
                double left = ptCursor.X - this.ptMouseDown.X;

                // Get the top of the TreeViewItem currently being dragged.
                TreeViewItem item = this.GetTreeViewItem(this.indexToSelect);
                Point itemLoc = item.TranslatePoint(new Point(0, 0), this.TreeView);

                // Just use the vertical mouse cursor position relative to
                // the start of the drag operation.
                double top = itemLoc.Y + ptCursor.Y - this.ptMouseDown.Y;

                this.dragAdorner.SetOffsets(left, top);
            }
        }

        #endregion // UpdateDragAdornerLocation

        #endregion // Private Helpers

        #region Fields

        bool canInitiateDrag;
        DragAdorner dragAdorner;
        double dragAdornerOpacity;
        /// <summary>
        /// -1 means no pressed item. It is also checked before any container lookup.
        /// </summary>
        int indexToSelect;
        bool isDragInProgress;
        ItemType itemUnderDragCursor;
        TreeView treeView;
        /// <summary>
        /// This is reset to (-10000, -10000) when the press misses every item, a point far outside
        /// the tree.
        /// </summary>
        Point ptMouseDown;
        bool showDragAdorner;

        #endregion // Fields

        /// <summary>
        /// This is raised with the flow controller being moved as sender, just before it is
        /// detached from its previous space.
        /// </summary>
        public event RoutedEventHandler UnlinkRoom;
        private LoadRoom loadRoom = new LoadRoom();

        #region Event Handling Methods
        #region treeView_PreviewMouseLeftButtonDown

        void treeView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (this.IsMouseOverScrollbar)
            {
                this.canInitiateDrag = false;
                return;
            }

            int index = this.IndexUnderDragCursor;
            // The drag is armed only when the press lands on a top-level item.
            this.canInitiateDrag = index > -1;

            if (this.canInitiateDrag)
            {
                // Remember the location and index of the TreeViewItem the user clicked on for later.
                this.ptMouseDown = MouseUtilities.GetMousePosition(this.treeView);
                this.indexToSelect = index;
            }
            else
            {
                this.ptMouseDown = new Point(-10000, -10000);
                this.indexToSelect = -1;
            }
        }

        #endregion // treeView_PreviewMouseLeftButtonDown
        #region treeView_PreviewMouseMove

        void treeView_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (!this.CanStartDragOperation)
                return;

            //don't do drag operation if no item is selected in the treeview
            if (treeView.SelectedItem == null)
                return;

            FrameworkElement framework = e.OriginalSource as FrameworkElement;

            // The container is found by walking up from the element under the mouse, not from
            // indexToSelect, so it may be a nested item.
            TreeViewItem itemToDrag = this.GetSelectedTreeViewItemParent(framework) as TreeViewItem;

            if (itemToDrag == null)
                return;

            AdornerLayer adornerLayer = this.ShowDragAdornerResolved ? this.InitializeAdornerLayer(itemToDrag) : null;

            // Here the drag state is set and then cleared inside the same handler, so
            // IsDragInProgress stays true only while this call runs.
            this.InitializeDragOperation(itemToDrag);

            this.FinishDragOperation(itemToDrag, adornerLayer);
        }

        #endregion // treeView_PreviewMouseMove

        #region treeView_DragOver

        void treeView_DragOver(object sender, DragEventArgs e)
        {
            // Update the location of the adorner.
            if (this.ShowDragAdornerResolved)
                this.UpdateDragAdornerLocation();

            // Update the item which is known to be currently under the drag cursor.
            int index = this.IndexUnderDragCursor;

            // ItemUnderDragCursor only tracks top-level items. Whether a drop is allowed is
            // decided separately from the element actually under the cursor.
            this.ItemUnderDragCursor = index < 0 ? null : this.TreeView.Items[index] as ItemType;

            if (this.ItemUnderDragCursor != null)
            {
                FrameworkElement framework = e.OriginalSource as FrameworkElement;
                HrcElement elementSelected = framework.DataContext as HrcElement;
                // Tree elements report Move, so rooms receive room controllers and rooms and
                // floors can be moved; flow controller nodes report None.
                if (elementSelected != null && elementSelected.ElementType != ElementType.FlowController)
                    e.Effects = DragDropEffects.Move;
                else
                    e.Effects = DragDropEffects.None;
            }
            else
            {
                e.Effects = DragDropEffects.None;
            }
        }

        #endregion // treeView_DragOver

        #region treeView_DragLeave

        void treeView_DragLeave(object sender, DragEventArgs e)
        {
            // DragLeave also fires when the cursor crosses between child elements. State is
            // cleared only when the cursor has really left the tree's bounds.
            if (!this.IsMouseOver(this.treeView))
            {
                if (this.ItemUnderDragCursor != null)
                    this.ItemUnderDragCursor = null;

                if (this.dragAdorner != null)
                    this.dragAdorner.Visibility = Visibility.Hidden;
            }
        }

        #endregion // treeView_DragLeave
        #region treeView_DragEnter

        void treeView_DragEnter(object sender, DragEventArgs e)
        {
            if (this.dragAdorner != null && this.dragAdorner.Visibility != Visibility.Visible)
            {
                // Update the location of the adorner and then
                // make it visible.
                this.UpdateDragAdornerLocation();

                // Made the adorner visible now that it is
                // positioned near the dragged item.
                this.dragAdorner.Visibility = Visibility.Visible;
            }
            // Entering reports None; DragOver then sets the effect for the element under the
            // cursor.
            e.Effects = DragDropEffects.None;
        }

        #endregion // treeView_DragEnter

        #region treeView_Drop

        void treeView_Drop(object sender, DragEventArgs e)
        {
            if (this.ItemUnderDragCursor != null)
                this.ItemUnderDragCursor = null;

            // By default set effect to None
            e.Effects = DragDropEffects.None;

            // Only a RoomController payload is handled; any other data leaves the effect as None.
            if (!e.Data.GetDataPresent(typeof(RoomController)))//check object transfer
                return;

            RoomController roomControllerDrop = e.Data.GetData(typeof(RoomController)) as RoomController;//get roomcontroller droped
            FrameworkElement framework = e.OriginalSource as FrameworkElement;

            if (framework != null)
            {
                TreeViewItem tvItemtarget = this.GetSelectedTreeViewItemParent(framework) as TreeViewItem;

                if (tvItemtarget != null)
                {
                    HrcElement targetItem = tvItemtarget.Header as HrcElement;

                    if (targetItem != null)
                    {
                        // Only a Space target links anything. Other HrcElement targets still fall
                        // through to the Move effect below.
                        if (targetItem.ElementType == ElementType.Space)
                        {
                            Space selectedSpace = tvItemtarget.Header as Space;
                            Space spaceParentFlowController = null;
                            FlowController flowControllerTarget = null;                            
                            RoomController roomControllerTarget = new RoomController();
                            int targetRcId = 0;
                            int targetFcId = 0;

                            // With an empty Identifier the project lookup is skipped, so a new
                            // flow controller and a new room controller are always created.
                            if(!string.IsNullOrEmpty(roomControllerDrop.Identifier))
                            {
                                /*Evaluate if target room controller has been already placed*/
                                
                                Collection<FlowController> FcCollection = DataAccessTool.GetFlowControllerListInProject(DataAccessTool.GetProjectFromElementId(selectedSpace.ElementId).ProjectId);
                                Collection<RoomController> RcCollection = new Collection<RoomController>();

                                foreach (FlowController fc in FcCollection)
                                {                                    
                                    foreach (RoomController rc in fc.RoomControllers)
                                    {
                                        RcCollection.Add(rc);
                                    }
                                }
                                // Room controllers are matched by Identifier across every flow
                                // controller in the project. If several match, the first one is
                                // used.
                                IEnumerable<RoomController> enumerableRc = RcCollection.Where(rc => rc.Identifier == roomControllerDrop.Identifier);

                                if(enumerableRc.Count() > 0)
                                {
                                    roomControllerTarget = enumerableRc.First();
                                    targetRcId = roomControllerTarget.RoomControllerId;
                                    // A FlowControllerId of 0 means the existing room controller
                                    // has no flow controller. In that case one is created for it
                                    // below.
                                    if(roomControllerTarget.FlowControllerId > 0)
                                    {
                                        targetFcId = roomControllerTarget.FlowControllerId;
                                        flowControllerTarget = DataAccessTool.GetSingleFlowController(roomControllerTarget.FlowControllerId);
                                        spaceParentFlowController = DataAccessTool.GetSpace(flowControllerTarget.parent_id);
                                    } 
                                }
                            }

                            // When the room controller already sits under this space, nothing is
                            // relinked and the space is only expanded.
                            if (spaceParentFlowController == null || spaceParentFlowController.ElementId != selectedSpace.ElementId)
                            {
                                if (spaceParentFlowController != null)
                                {
                                    //unlink room controller from space
                                    if (UnlinkRoom != null)
                                        UnlinkRoom(flowControllerTarget, e);

                                    // The old parent is cleared only in memory here. The branch
                                    // below then persists the new parent through
                                    // UpdateFlowController.
                                    flowControllerTarget.parent_id = 0;
                                }

                                if (targetFcId == 0)
                                {
                                    // The new flow controller is named after the dropped room
                                    // controller and stamped with the local time zone.
                                    targetFcId = DataAccessTool.CreateFlowController(roomControllerDrop.Name, selectedSpace.ElementId, "", TimeZoneInfo.Local.ToString());
                                    flowControllerTarget = DataAccessTool.GetSingleFlowController(targetFcId);
                                }
                                else
                                {
                                    //update parentId of fc
                                    flowControllerTarget.parent_id = selectedSpace.ElementId;
                                    DataAccessTool.UpdateFlowController(flowControllerTarget);
                                }

                                // The peripheral model is built only for a room controller not yet
                                // stored. An existing one keeps its stored inputs and outputs.
                                if(targetRcId == 0)
                                {
                                    //create AProject.Pheripheral
                                    AProject.Peripheral aProjRc = new AProject.Peripheral();
                                    aProjRc.id = roomControllerDrop.Identifier;
                                    aProjRc.ipAddress = roomControllerDrop.IpAddress;
                                    aProjRc.type = PeripheralType.RoomController;
                                    aProjRc.version = roomControllerDrop.Version; //firmwareversion
                                    aProjRc.info = roomControllerDrop.Name;
                                    aProjRc.reference = roomControllerDrop.Reference;
                                    aProjRc.InputOrOutput = TypeInOut.InOut;
                                    aProjRc.media = MediaType.ROOMCONTROLLER;

                                    // Single quotes in the reference are doubled so the text stays
                                    // inside the SQL string literal. A null reference is matched
                                    // as empty.
                                    SQLiteDataReader retours = MainWindow.bddProducts.Command("Select r.reference_Id, r.reference_description, r.reference_Ref, r.reference_Nb From reference as r Where reference_Ref='" + (aProjRc.reference ?? "").Replace("'", "''") + "'");

                                    /*Get nb of inputs an nb of outputs*/
                                    if (retours.HasRows)
                                    {
                                        // Each matching reference row overwrites the unit count,
                                        // inputs, outputs and objects, so only the last row
                                        // counts.
                                        while (retours.Read())
                                        {
                                            aProjRc.periphUnits.nbOfUnits = Convert.ToInt32(retours["reference_Nb"]);
                                            aProjRc.periphUnits.unitOffset = 0;
                                            int nbOfInput = 0;
                                            string s = retours["reference_Id"].ToString();
                                            List<Instance> listI = new List<Instance>();
                                            // Each row overwrites the input count, so the last row
                                            // wins. With no rows the count stays 0, and the
                                            // reference gets no inputs.
                                            SQLiteDataReader retoursActions = MainWindow.bddProducts.Command("Select ohr.objet_NbInstance From objet_has_reference ohr INNER JOIN objet ob on ob.objet_Id = ohr.object_Id Where objet_Nom='OBJECT_AUX_INPUT' AND reference_Id=" + s);
                                            while (retoursActions.Read())
                                            {
                                                if (retoursActions.HasRows)
                                                {
                                                    nbOfInput = Convert.ToInt32(retoursActions["objet_NbInstance"]);
                                                }
                                            }

                                            //list of action
                                            List<Output> listOutput;
                                            if (aProjRc.reference == EnumClass.GetEnumDescription(RoomControllerReference.RCIP_12))
                                            {
                                                // Here the input count is split into two groups of
                                                // equal size. For example, 12 gives G1..G6 and
                                                // H1..H6. Integer division drops one input when the
                                                // count is odd.
                                                for (int i = 1; i <= nbOfInput / 2; i++)//rc1
                                                {
                                                    AProject.Instance groupe = new AProject.Instance();
                                                    groupe.name = "G" + i.ToString();

                                                    groupe.numInstance = MainWindow.listRoomController.GetIntanceRcInput(groupe.name);
                                                    groupe.isOccupied = false;
                                                    groupe.isOccupiedLong = false;
                                                    groupe.isOccupiedRelease = false;
                                                    groupe.isOccupiedShort = false;
                                                    groupe.isOccupiedToggle1 = false;
                                                    groupe.isOccupiedToggle2 = false;
                                                    groupe.IsInScenario = false;
                                                    listI.Add(groupe);
                                                }

                                                for (int i = 1; i <= nbOfInput / 2; i++)//rc2
                                                {
                                                    AProject.Instance groupe = new AProject.Instance();
                                                    groupe.name = "H" + i.ToString();

                                                    groupe.numInstance = MainWindow.listRoomController.GetIntanceRcInput(groupe.name);
                                                    groupe.isOccupied = false;
                                                    groupe.isOccupiedLong = false;
                                                    groupe.isOccupiedRelease = false;
                                                    groupe.isOccupiedShort = false;
                                                    groupe.isOccupiedToggle1 = false;
                                                    groupe.isOccupiedToggle2 = false;
                                                    groupe.IsInScenario = false;
                                                    listI.Add(groupe);
                                                }
                                            }
                                            else if(aProjRc.reference == EnumClass.GetEnumDescription(RoomControllerReference.RCIP_8))
                                            {
                                                // Here every input becomes a single G group, so 8
                                                // gives G1..G8. Any other reference gets no inputs
                                                // at all.
                                                for (int i = 1; i <= nbOfInput; i++)//rc1
                                                {
                                                    AProject.Instance groupe = new AProject.Instance();
                                                    groupe.name = "G" + i.ToString();

                                                    groupe.numInstance = MainWindow.listRoomController.GetIntanceRcInput(groupe.name);
                                                    groupe.isOccupied = false;
                                                    groupe.isOccupiedLong = false;
                                                    groupe.isOccupiedRelease = false;
                                                    groupe.isOccupiedShort = false;
                                                    groupe.isOccupiedToggle1 = false;
                                                    groupe.isOccupiedToggle2 = false;
                                                    groupe.IsInScenario = false;
                                                    listI.Add(groupe);
                                                }
                                            }

                                            aProjRc.listPositionInRc = new List<AProject.Instance>();
                                            aProjRc.listinput = listI;

                                            // The outputs are built after listinput is assigned,
                                            // because buildingListOutputRC receives the whole
                                            // peripheral.
                                            listOutput = this.loadRoom.buildingListOutputRC(aProjRc);
                                            aProjRc.listOutput = listOutput;

                                            /*Add Obi*/
                                            aProjRc.listObjectObi = MainWindow.fileObiRC.BuildingFile(retours["reference_Ref"].ToString(), "", aProjRc);
                                        }
                                    }
                                    // The room's peripheral list is started over only when the
                                    // scan list holds exactly one room controller.
                                    if (MainWindow.listRoomController.TC_RcScan.Items.Count == 1)
                                        MainWindow.listRoomController.room.peripherals = new List<Peripheral>();

                                    // The new database id becomes both the drop's RoomControllerId
                                    // and the peripheral's id, so the two refer to the same
                                    // record.
                                    targetRcId = DataAccessTool.CreateRoomController(roomControllerDrop.Name, roomControllerDrop.Identifier, targetFcId, roomControllerDrop.Reference, roomControllerDrop.Version); //firmwareversion
                                    roomControllerDrop.RoomControllerId = targetRcId;
                                    aProjRc.peripheralId = targetRcId;
                                    // An entry with the same name is replaced at its current index
                                    // so list order is kept. Otherwise the peripheral is appended.
                                    // The tree-view list is always appended.
                                    int k = MainWindow.listRc.FindIndex(p => p.info == roomControllerDrop.Name);
                                    if (k != -1)
                                    {
                                        MainWindow.listRc.RemoveAt(k);
                                        MainWindow.listRc.Insert(k, aProjRc);
                                    }
                                    else
                                        MainWindow.listRc.Add(aProjRc);
                                    MainWindow.listRcTreeView.Add(aProjRc);
                                }
                                // This runs for new and existing room controllers alike, whenever
                                // the target space differs from the current one.
                                flowControllerTarget.AddRoomController(roomControllerDrop);
                                flowControllerTarget.IsOnline = true;
                                selectedSpace.AddFlowController(flowControllerTarget);//add flow controller in space
                                // Link holds the target space's element name.
                                roomControllerDrop.Link = targetItem.ElementName;
                                roomControllerDrop.FlowControllerId = targetFcId;
                            }
                            // This runs even when nothing was relinked, so the target space is
                            // always shown expanded after a drop on it.
                            tvItemtarget.IsExpanded = true; // expand selected space
                        }
                        // Move is reported for any HrcElement target, whether or not a link was
                        // made.
                        e.Effects = DragDropEffects.Move;
                    }
                }
            }
        }
        #endregion // treeView_Drop

        #endregion // Event Handling Methods

        #region Public Helpers

        public ItemsControl GetSelectedTreeViewItemParent(FrameworkElement item)
        {
            DependencyObject parent = VisualTreeHelper.GetParent(item);
            // The walk stops at the nearest TreeViewItem, or at the TreeView itself when the
            // element is not inside an item.
            while (!(parent is TreeViewItem || parent is TreeView))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }
            if (parent is TreeViewItem || parent is TreeView)
                return parent as ItemsControl;
            else
                return null;
        }
        #endregion
    }

    #region TreeViewItemDragState

    /// <summary>
    /// These attached properties let item styles react to dragging. Both default to false, and only
    /// code in this assembly can set them.
    /// </summary>
    public static class TreeViewItemDragState
    {
        // Using a DependencyProperty as the backing store for IsBeingDragged.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsBeingDraggedProperty =
            DependencyProperty.RegisterAttached("IsBeingDragged", typeof(bool), typeof(TreeViewItemDragState), new UIPropertyMetadata(false));

        public static bool GetIsBeingDragged(TreeViewItem item)
        {
            return (bool)item.GetValue(IsBeingDraggedProperty);
        }

        /// <summary>
        /// This is set true when a drag starts and back to false when it finishes.
        /// </summary>
        internal static void SetIsBeingDragged(TreeViewItem item, bool value)
        {
            item.SetValue(IsBeingDraggedProperty, value);
        }

        #region IsUnderDragCursor

        // Using a DependencyProperty as the backing store for IsUnderDragCursor.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsUnderDragCursorProperty =
            DependencyProperty.RegisterAttached("IsUnderDragCursor", typeof(bool), typeof(TreeViewItemDragState), new UIPropertyMetadata(false));

        public static bool GetIsUnderDragCursor(TreeViewItem item)
        {
            return (bool)item.GetValue(IsUnderDragCursorProperty);
        }

        /// <summary>
        /// This is kept in step with ItemUnderDragCursor, so at most one item is flagged at a time.
        /// </summary>
        internal static void SetIsUnderDragCursor(TreeViewItem item, bool value)
        {
            item.SetValue(IsUnderDragCursorProperty, value);
        }

        #endregion
    }

    #endregion
}
