/*
 * Shows a project's hierarchy in TV_TreeProject: buildings, storeys, rooms (Space) and flow
 * controllers. It lets the user add, rename, delete, unlink and drag items between parents. Each
 * change is written through DataAccessTool first, then applied to the in-memory model objects, and
 * then mirrored into MainWindow.listRoomController's grid so that each RoomController's Link and
 * FlowControllerId match the tree. Dragging is split across handlers: MouseDown records the press
 * point, MouseMove starts DoDragDrop once the pointer has moved far enough, Drop stores the target
 * in a field, and MouseMove calls MoveItem after DoDragDrop returns. Dialogs are opened in one
 * handler and answered in another, so the dialog and the clicked room are kept in fields between
 * the two calls.
 */
using GalaSoft.MvvmLight;
using Product_Configuration_Tool.DataAccess;
using Product_Configuration_Tool.DataModel;
using Product_Configuration_Tool.Windows;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Product_Configuration_Tool.UC
{
    /// <summary>
    /// Logique d'interaction pour UC_ProjectTreeView.xaml
    /// </summary>
    public partial class UC_ProjectTreeView : UserControl
    {
        /// <summary>
        /// Add-controller dialog, created anew on each Add click; BT_Ok_Click and BT_Cancel_Click
        /// read this field, so they always act on the most recently opened dialog.
        /// </summary>
        private WD_AddRoomController wdAddRoomController;
        /// <summary>
        /// Built over the tree in the constructor; this control only subscribes to its UnlinkRoom
        /// event.
        /// </summary>
        private ProjectTreeViewDragDropManager<HrcElement> dragTreeViewMgr;
        /// <summary>
        /// Position of the last left-button press, in TV_TreeProject coordinates; MouseMove
        /// measures drag distance from it.
        /// </summary>
        private Point _lastMouseDown;
        /// <summary>
        /// draggedItem is set when a drag starts and _target is set by the Drop handler while
        /// DoDragDrop is still running; both are read once DoDragDrop returns.
        /// </summary>
        TreeViewItem draggedItem, _target;
        /// <summary>
        /// Confirmation dialog currently shown; BT_NoOrRetry_Click closes whichever dialog is
        /// stored here.
        /// </summary>
        private WD_Message windowsMessage;
        /// <summary>
        /// Set to true after a rename and after a room controller is added; nothing in this control
        /// sets it back to false.
        /// </summary>
        private bool isSavedNeeded = false;
        /// <summary>
        /// Prefix handed to GetFlowControllerDefaultName when a new flow controller needs a default
        /// name.
        /// </summary>
        private string defaultRoomControllerPrefix = "RC IP ";
        /// <summary>
        /// Tree item of the room whose Add button was clicked; BT_Ok_Click reads its Header as the
        /// Space that receives the new controller.
        /// </summary>
        private TreeViewItem addControllerRoomItem;

        /// <summary>
        /// Raised by the save button and after every rename that changes the text.
        /// </summary>
        public event RoutedEventHandler SaveNeeded;
        /// <summary>
        /// Lets the host answer through an out parameter whether a given text is already used for a
        /// data type.
        /// </summary>
        public delegate void ProjectTreeViewEventHandler(string text, string datatype, out bool isAlreadyExisting);
        public event ProjectTreeViewEventHandler CheckIfAlreadyExisting;

        /// <summary>
        /// Container of the last selected item, taken from the Selected routed event; it is null
        /// until something is selected and again after CloseTreeView.
        /// </summary>
        private TreeViewItem _selectedTreeViewItem;
        public TreeViewItem SelectedTreeViewItem { get { return _selectedTreeViewItem; } }

        public bool IsSavedNeeded { get { return isSavedNeeded; } set { isSavedNeeded = value; } }

        /// <summary>
        /// True while a name editor is in edit mode, so MouseMove does not start a drag while the
        /// user is selecting text; it is cleared by the editor's lost-focus event.
        /// </summary>
        private bool isEditableTextBlockInEditMode;

        /// <summary>
        /// Four string dependency properties carry tooltip texts for the item templates; they are
        /// registered without metadata, so each defaults to null until set.
        /// </summary>
        public static readonly DependencyProperty TextBoxToolTipAddRcProperty =
           DependencyProperty.Register(nameof(TextBoxToolTipAddRc), typeof(string), typeof(UC_ProjectTreeView));

        public string TextBoxToolTipAddRc
        {
            get { return (string)GetValue(TextBoxToolTipAddRcProperty); }
            set { SetValue(TextBoxToolTipAddRcProperty, value); }
        }


        public static readonly DependencyProperty TextBoxToolTipMenuProperty =
           DependencyProperty.Register(nameof(TextBoxToolTipMenu), typeof(string), typeof(UC_ProjectTreeView));

        public string TextBoxToolTipMenu
        {
            get { return (string)GetValue(TextBoxToolTipMenuProperty); }
            set { SetValue(TextBoxToolTipMenuProperty, value); }
        }


        public static readonly DependencyProperty TextBoxToolTipUnLinkRcProperty =
           DependencyProperty.Register(nameof(TextBoxToolTipUnLinkRc), typeof(string), typeof(UC_ProjectTreeView));

        public string TextBoxToolTipUnLinkRc
        {
            get { return (string)GetValue(TextBoxToolTipUnLinkRcProperty); }
            set { SetValue(TextBoxToolTipUnLinkRcProperty, value); }
        }


        public static readonly DependencyProperty TextBoxToolTipNoDetectedProperty =
           DependencyProperty.Register(nameof(TextBoxToolTipNoDetected), typeof(string), typeof(UC_ProjectTreeView));

        public string TextBoxToolTipNoDetected
        {
            get { return (string)GetValue(TextBoxToolTipNoDetectedProperty); }
            set { SetValue(TextBoxToolTipNoDetectedProperty, value); }
        }


        public UC_ProjectTreeView()
        {
            // Must run first, because TV_TreeProject and the buttons are created by the XAML load.
            InitializeComponent();
            dragTreeViewMgr = new ProjectTreeViewDragDropManager<HrcElement>(TV_TreeProject);
            TV_TreeProject.DragEnter += new DragEventHandler(treeView_DragEnter);
            TV_TreeProject.Drop += new System.Windows.DragEventHandler(treeView_Drop);
            TV_TreeProject.MouseMove += new MouseEventHandler(treeView_MouseMove);
            // PreviewMouseDown tunnels before child elements see the press, so the start point is
            // recorded even when an item's content handles MouseDown.
            TV_TreeProject.PreviewMouseDown += new MouseButtonEventHandler(treeView_MouseDown);
            // Le bouton de sauvegarde passe par MainWindow.BT_ProjectSave
            BT_ProjectSave.Click += (s, e) => SaveNeeded?.Invoke(s, e);
            // The manager raises this event with the FlowController as sender; UnlinkRoom casts
            // sender accordingly.
            dragTreeViewMgr.UnlinkRoom += new RoutedEventHandler(UnlinkRoom);
        }

        private void treeView_DragEnter(object sender, DragEventArgs e)
        {
            try
            {
                // Allowing Move here shows the move cursor as soon as the drag enters the tree.
                e.Effects = DragDropEffects.Move;
            }
            catch(Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void treeView_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Only a left press updates the start point, so right clicks do not move the drag
                // origin.
                if (e.ChangedButton == MouseButton.Left)
                {
                    _lastMouseDown = e.GetPosition(TV_TreeProject);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void treeView_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    // No drag starts while a name is being edited, so text selection with the
                    // mouse is not taken over by drag-and-drop.
                    if (!isEditableTextBlockInEditMode)
                    {
                        Point currentPosition = e.GetPosition(TV_TreeProject);
                        // A drag starts once either axis moves more than 10 units from the press;
                        // from (100,50), moving to (105,62) gives a Y offset of 12 and starts a
                        // drag, while (108,55) does not.
                        if ((Math.Abs(currentPosition.X - _lastMouseDown.X) > 10.0) || (Math.Abs(currentPosition.Y - _lastMouseDown.Y) > 10.0))
                        {
                            // OriginalSource is the element under the pointer; walking up from it
                            // finds the item being dragged.
                            draggedItem = GetTreeViewItemContainer(e.OriginalSource as UIElement);
                            if (draggedItem != null)
                            {
                                // DoDragDrop blocks until the drop or cancel. The payload is the
                                // tree's SelectedValue, and the Drop handler's Effects becomes the
                                // return value tested here.
                                if (DragDrop.DoDragDrop(TV_TreeProject, TV_TreeProject.SelectedValue, DragDropEffects.Move) == DragDropEffects.Move)
                                {
                                    // The move is skipped when the source and target headers have
                                    // the same string form, for example when an item is dropped
                                    // onto itself.
                                    if (_target != null && !draggedItem.Header.ToString().Equals(_target.Header.ToString()))
                                    {
                                        MoveItem(draggedItem, _target);
                                        _target = null;
                                        draggedItem = null;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void treeView_Drop(object sender, DragEventArgs e)
        {
            try
            {
                // Effects starts as None and becomes Move only when both a target container and a
                // dragged item exist; MouseMove acts only on Move.
                e.Effects = DragDropEffects.None;
                e.Handled = true;
                // The drop point's element is walked up to its TreeViewItem; dropping on empty
                // tree space yields null, and no target is recorded.
                TreeViewItem targetItem = GetTreeViewItemContainer(e.OriginalSource as UIElement);

                if (targetItem != null && draggedItem != null)
                {
                    _target = targetItem;
                    e.Effects = DragDropEffects.Move;
                }
            }
            catch (Exception)
            {
            }
        }

        private ItemsControl GetSelectedTreeViewItemParent(FrameworkElement item)
        {
            // Walks visual parents until the nearest TreeViewItem or TreeView. The item passed in
            // must lie inside the tree, or the walk runs past the root.
            DependencyObject parent = VisualTreeHelper.GetParent(item);
            while (!(parent is TreeViewItem || parent is TreeView))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }

            return parent as ItemsControl;
        }

        private void UC_IsKeyboardFocusWithinChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                // Runs on both focus entry and focus loss of an editable name; work is done only
                // when the text differs from the editor's OldText.
                string new_text = string.Empty;
                string old_text = string.Empty;

                if (sender != null)
                {
                    Tools.UC_EditableTextBlock textblock = sender as Tools.UC_EditableTextBlock;
                    new_text = textblock.Text;
                    old_text = textblock.OldText;
                    // Copied on every focus change, so leaving the editor also updates the drag
                    // guard.
                    isEditableTextBlockInEditMode = textblock.IsEditable;

                    if (new_text != old_text)
                    {

                        bool isExistName = false;
                        FrameworkElement selectElement = sender as FrameworkElement;
                        // The editor sits in an item's header, so its nearest TreeViewItem is that
                        // item and the Header is the element being renamed.
                        TreeViewItem ParentItem = GetSelectedTreeViewItemParent(selectElement) as TreeViewItem;
                        HrcElement element = ParentItem.Header as HrcElement;

                        // Names must be unique per element type across the whole tree; a taken
                        // name is rejected by restoring old_text on the model.
                        CheckIfNameIsExist(new_text, element.ElementType.ToString(), out isExistName);
                        if (!isExistName)
                        {
                            element.ElementName = new_text;
                        }
                        else
                        {
                            element.ElementName = old_text;
                        }
                        // The save flag is raised even when the new name was rejected and the old
                        // one restored.
                        isSavedNeeded = true;
                        SaveNeeded?.Invoke(sender, new RoutedEventArgs());

                        // Renaming a room that holds controllers must also update the grid rows'
                        // Link text, and the room open in listRoomController if it still has the
                        // old name.
                        if (element.ElementType == ElementType.Space)
                        {
                            Space space = ParentItem.Header as Space;
                            if (space.FlowControllers.Count > 0)
                            {
                                if (old_text == MainWindow.listRoomController.room.ElementName) MainWindow.listRoomController.room.ElementName = new_text;
                                UpdateRoomControllerList(space);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void CheckIfNameIsExist( string new_text, string elementType, out bool isExistName)
        {
            // Starts false, so element types other than Building, BuildingStorey and Space never
            // match and pass.
            isExistName = false;
            try
            {
                // Every top-level item is cast to Building. Comparison uses string equality, which
                // is exact and case-sensitive: "Floor 1" and "floor 1" both pass.
                foreach (Building building in TV_TreeProject.ItemsSource)
                {
                    if (elementType == ElementType.Building.ToString())
                    {
                        if (building.ElementName == new_text)
                        {
                            isExistName = true;
                            break;
                        }
                    }
                    else
                    {
                        // A storey name is checked against the storeys of every building, not only
                        // the storey's own building.
                        if (elementType == ElementType.BuildingStorey.ToString())
                        {
                            foreach (BuildingStorey buildingStorey in building.BuildingStoreys)
                            {
                                if (buildingStorey.ElementName == new_text)
                                {
                                    isExistName = true;
                                    break;
                                }
                            }
                            if (isExistName) break;
                        }
                        else
                        {
                            // Room names are searched both in storeys and among rooms placed
                            // directly under a building; the first match returns at once.
                            if (elementType == ElementType.Space.ToString())
                            {
                                foreach (BuildingStorey buildingStorey in building.BuildingStoreys)
                                {
                                    foreach (Space spaceItem in buildingStorey.Spaces)
                                    {
                                        if (spaceItem.ElementName == new_text)
                                        {
                                            isExistName = true;
                                            return;
                                        }
                                    }
                                }
                                foreach (Space spaceItem in building.Spaces)
                                {
                                    if (spaceItem.ElementName == new_text)
                                    {
                                        isExistName = true;
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        public void MoveItem(TreeViewItem _sourceItem, TreeViewItem _targetItem)
        {
            try
            {
                // The source item's visual parent is the panel of its current parent item, so its
                // DataContext is the model object that currently holds the dragged element.
                var panel = VisualTreeHelper.GetParent(_sourceItem) as UIElement;

                // The branch checks read the _target field, which MouseMove sets to the same item
                // it passes in. Only three moves are handled: room to storey, room to building,
                // and storey to building. Other pairs change nothing, although the drop still
                // reported Move.
                if ((_sourceItem.Header.GetType() == typeof(Space)) && (_target.Header.GetType() == typeof(BuildingStorey)))
                {
                    Space space = _sourceItem.Header as Space;
                    BuildingStorey buildingStorey = _target.Header as BuildingStorey;

                    // remove from parent item container
                    if (((FrameworkElement)panel).DataContext.GetType() == typeof(BuildingStorey))
                        ((panel as FrameworkElement).DataContext as BuildingStorey).RemoveSpace(space);

                    // A room can sit under either a storey or a building, so both parent types are
                    // tried before it is added to the new parent.
                    if (((FrameworkElement)panel).DataContext.GetType() == typeof(Building))
                        ((panel as FrameworkElement).DataContext as Building).RemoveSpace(space);

                    // add into new item container
                    buildingStorey.AddSpace(space);

                    // update datamodel
                    _target.Header = buildingStorey;
                    // Expanding and selecting the target shows the moved room under its new
                    // parent; the stored parent id is updated only after the model change.
                    _target.IsExpanded = true;
                    _target.IsSelected = true;
                    DataAccessTool.UpdateSpace(space, buildingStorey.ElementId);
                }
                if ((_sourceItem.Header.GetType() == typeof(Space)) && (_target.Header.GetType() == typeof(Building)))
                {
                    Space space = _sourceItem.Header as Space;
                    Building bld = _target.Header as Building;

                    // remove from parent item container
                    if (((FrameworkElement)panel).DataContext.GetType() == typeof(BuildingStorey))
                        ((panel as FrameworkElement).DataContext as BuildingStorey).RemoveSpace(space);

                    if (((FrameworkElement)panel).DataContext.GetType() == typeof(Building))
                        ((panel as FrameworkElement).DataContext as Building).RemoveSpace(space);

                    // add into new item container
                    bld.AddSpace(space);

                    // update datamodel
                    _target.Header = bld;
                    // Same steps as the storey case, but the room becomes a direct child of the
                    // building.
                    _target.IsExpanded = true;
                    _target.IsSelected = true;
                    DataAccessTool.UpdateSpace(space, bld.ElementId);
                }
                if ((_sourceItem.Header.GetType() == typeof(BuildingStorey)) && (_target.Header.GetType() == typeof(Building)))
                {
                    // A storey's current parent is assumed to be a Building, so the panel's
                    // DataContext is cast to it without a type check.
                    BuildingStorey buildingStorey = _sourceItem.Header as BuildingStorey;

                    // remove from parent item container
                    ((panel as FrameworkElement).DataContext as Building).RemoveBuildingStorey(buildingStorey);

                    // add into new item container
                    Building bld = _target.Header as Building;
                    bld.AddBuildingStorey(buildingStorey);

                    // update datamodel
                    _target.Header = bld;
                    _target.IsExpanded = true;
                    _target.IsSelected = true;
                    // Writes the storey's new building id so that a reload matches the tree.
                    DataAccessTool.UpdateBuildingStorey(buildingStorey, bld.ElementId);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private TreeViewItem GetTreeViewItemContainer(UIElement element)
        {
            // Returns the element itself if it is a TreeViewItem. Otherwise it climbs the visual
            // parents, and returns null if the climb reaches the root or a parent that is not a
            // UIElement.
            TreeViewItem itemContainer = element as TreeViewItem;
            while (itemContainer == null && element != null)
            {
                element = VisualTreeHelper.GetParent(element) as UIElement;
                itemContainer = element as TreeViewItem;
            }
            return itemContainer;
        }

        private void treeProject_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            try
            {
                // With nothing selected, only a building can be added; the delete button keeps its
                // previous state.
                if (TV_TreeProject.SelectedItem == null)
                {
                    BT_ProjectAddBuilding.IsEnabled = true;
                    BT_ProjectAddFloor.IsEnabled = false;
                    BT_ProjectAddRoom.IsEnabled = false;
                    return;
                }
                // Buildings accept storeys and rooms, storeys accept only rooms, rooms accept
                // neither, and a selected flow controller also disables delete. For example,
                // selecting a storey leaves Add Floor off and Add Room on.
                if (TV_TreeProject.SelectedItem.GetType() == typeof(Building))
                {
                    BT_ProjectAddBuilding.IsEnabled = true;
                    BT_ProjectAddFloor.IsEnabled = true;
                    BT_ProjectAddRoom.IsEnabled = true;
                    BT_ProjectElmtDelete.IsEnabled = true;
                }

                if (TV_TreeProject.SelectedItem.GetType() == typeof(BuildingStorey))
                {
                    BT_ProjectAddBuilding.IsEnabled = true;
                    BT_ProjectAddFloor.IsEnabled = false;
                    BT_ProjectAddRoom.IsEnabled = true;
                    BT_ProjectElmtDelete.IsEnabled = true;
                }

                if (TV_TreeProject.SelectedItem.GetType() == typeof(Space))
                {
                    BT_ProjectAddBuilding.IsEnabled = true;
                    BT_ProjectAddFloor.IsEnabled = false;
                    BT_ProjectAddRoom.IsEnabled = false;
                    BT_ProjectElmtDelete.IsEnabled = true;
                }

                if (TV_TreeProject.SelectedItem.GetType() == typeof(FlowController))
                {
                    BT_ProjectAddBuilding.IsEnabled = true;
                    BT_ProjectAddFloor.IsEnabled = false;
                    BT_ProjectAddRoom.IsEnabled = false;
                    BT_ProjectElmtDelete.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                MainWindow.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void treeProject_TreeViewItem_Selected(object sender, RoutedEventArgs e)
        {
            // Selected bubbles up from the item that became selected, so OriginalSource is that
            // item's container; it is cached for expansion and for finding parents during
            // deletion.
            _selectedTreeViewItem = (TreeViewItem)e.OriginalSource;
        }

        public void ExpandSelectedTreeViewItem(bool expandNode = true)
        {
            // Requires an earlier selection; the add handlers call it right after inserting a
            // child so that the new element is visible.
            _selectedTreeViewItem.IsExpanded = expandNode;
        }


        #region Handle Room Controller
        /// <summary>
        /// The Add button sits inside each room's template, and BT_Ok_Click uses the room whose
        /// button was clicked.
        /// </summary>
        private void BT_AddRoomController_Click(object sender, RoutedEventArgs e)
        {
            // A new dialog is built on each click and its buttons are wired to this control's
            // handlers, which reach it through wdAddRoomController.
            try
            {
                // The clicked button lies inside the room's item template, so walking up from it
                // finds that room's TreeViewItem.
                addControllerRoomItem = GetTreeViewItemContainer(sender as UIElement);
                wdAddRoomController = new WD_AddRoomController();
                wdAddRoomController.BT_Cancel.Click += new RoutedEventHandler(BT_Cancel_Click);
                wdAddRoomController.BT_Ok.Click += new RoutedEventHandler(BT_Ok_Click);
                wdAddRoomController.OpenWindow();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void BT_Ok_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only the RCIP_12 and RCIP_8 references are accepted; with any other combo text
                // nothing is created and the dialog stays open.
                if (wdAddRoomController.CB_Reference.Text == EnumClass.GetEnumDescription(RoomControllerReference.RCIP_12) ||
                    wdAddRoomController.CB_Reference.Text == EnumClass.GetEnumDescription(RoomControllerReference.RCIP_8))
                {
                    Space currentRoom = addControllerRoomItem.Header as Space;
                    var count = MainWindow.listRoomController.RoomControllerCollection.Count;
                    // A default name is generated from the prefix within the selected project, and
                    // a flow controller row is created under the room's id with the local time
                    // zone text.
                    string defaultFlowControllerName = DataAccessTool.GetFlowControllerDefaultName(defaultRoomControllerPrefix, MainWindow.SelectedProjectId);
                    int flowControllerId = DataAccessTool.CreateFlowController(defaultFlowControllerName, currentRoom.ElementId, "", TimeZoneInfo.Local.ToString());
					DataAccessTool.UpdateDateInProjet(MainWindow.SelectedProjectId);
                    FlowController newFlowController = new FlowController(defaultFlowControllerName, flowControllerId);
                    // The room controller row is created, then read back by its new id, so the
                    // object reflects the stored values.
                    RoomController rc = DataAccessTool.GetRoomController(DataAccessTool.CreateRoomController(defaultFlowControllerName,"", flowControllerId, wdAddRoomController.CB_Reference.Text, ""));
                    // The controller is linked to the room by name, attached to the new flow
                    // controller, and the flow controller is attached to the room, which makes it
                    // appear in the tree.
                    rc.Link = currentRoom.ElementName;
                    rc.Reference = wdAddRoomController.CB_Reference.Text;
                    newFlowController.AddRoomController(rc);
                    currentRoom.AddFlowController(newFlowController);
                    addControllerRoomItem.IsExpanded = true;
                    // The flag is set through MainWindow.treeProject rather than this instance's
                    // own field.
                    MainWindow.treeProject.IsSavedNeeded = true;
                    // The grid receives the same RoomController instance that the tree holds.
                    MainWindow.listRoomController.AddPeripheral(rc);
                    wdAddRoomController.CloseWindow();
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void  BT_Cancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Closes the add-controller dialog without creating anything.
                wdAddRoomController.CloseWindow();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void BT_RC_Menu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The menu button's DataContext is the flow controller shown in that row of the
                // tree.
                FlowController flow = (FlowController)((Button)sender).DataContext;
                // The room is loaded from storage by parent_id, so its current stored name is used
                // for the link.
                Space Room = DataAccessTool.GetSpace(flow.parent_id);
                // The first room controller is opened for editing; the flow controller must hold
                // at least one.
                RoomController rc = flow.RoomControllers[0];
                rc.Link = Room.ElementName;
                MainWindow.listRoomController.EditConfiguration(rc);
            }
            catch (Exception ex)
            {
                MainWindow.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void BT_RC_Unlink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The confirmation dialog carries the flow controller on its Yes button's
                // DataContext, so BT_YesOne_Click can read it back from the sender.
                FlowController flowController = (FlowController) ((Button)sender).DataContext;

                windowsMessage = new WD_Message();
                windowsMessage.LA_TitleTransfertDiagnostic.Content = MainWindow.translatorManager.translatorManagerTitle.titleDeleteConfig;
                windowsMessage.TB_Title.Text = MainWindow.translatorManager.translatorManagerMessages.messageAttentionDeleteConf;
                windowsMessage.TB_Title.Margin = new Thickness(-22, 5, 10, 10);
                windowsMessage.LA_LibBtnCloseOrIgnoreOrYes.Content = MainWindow.translatorManager.translatorManagerLabels.yes;
                windowsMessage.BT_CloseOrIgnoreOrYes.DataContext = flowController as FlowController;
                windowsMessage.BT_CloseOrIgnoreOrYes.Click += new RoutedEventHandler(BT_YesOne_Click);
                windowsMessage.BO_NoOrRetry.Visibility = Visibility.Visible;
                windowsMessage.LA_NoOrRetry.Content = MainWindow.translatorManager.translatorManagerLabels.no;
                windowsMessage.BT_NoOrRetry.Click += new RoutedEventHandler(BT_NoOrRetry_Click);
                windowsMessage.OpenWindow();
            }
            catch (Exception ex)
            {
                MainWindow.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
        #endregion

        public void CloseTreeView()
        {
            // Clears the cached selection and resets the add buttons to the empty-tree state; the
            // delete button is left unchanged.
            _selectedTreeViewItem = null;
            BT_ProjectAddBuilding.IsEnabled = true;
            BT_ProjectAddFloor.IsEnabled = false;
            BT_ProjectAddRoom.IsEnabled = false;
        }

        private void UnlinkRoom(object sender, RoutedEventArgs e)
        {
            try
            {
                // sender is the flow controller to detach; it is matched by ElementId, not by
                // reference.
                FlowController targetFlowController = (FlowController)sender;
                var buildings = TV_TreeProject.ItemsSource as ObservableCollection<Building>;
                // Rooms directly under each building are searched before the rooms in that
                // building's storeys.
                foreach (Building building in buildings)
                {
                    foreach (Space space in building.Spaces)
                    {
                        foreach (FlowController flow in space.FlowControllers)
                        {
                            if (flow.ElementId == targetFlowController.ElementId)
                            {
                                // The method returns right after removing the match, so the
                                // collection being enumerated is never advanced after a change,
                                // which would throw.
                                space.RemoveFlowController(flow);
                                return;
                            }
                        }
                    }

                    foreach (BuildingStorey buildingSotrey in building.BuildingStoreys)
                    {
                        foreach (Space space in buildingSotrey.Spaces)
                        {
                            foreach (FlowController flow in space.FlowControllers)
                            {
                                if (flow.ElementId == targetFlowController.ElementId)
                                {
                                    space.RemoveFlowController(flow);
                                    return;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                var image = sender as Image;
                TreeViewItem ParentItem = GetSelectedTreeViewItemParent(image) as TreeViewItem;
                // Clicking the item's image toggles the expansion of the TreeViewItem that
                // contains it.
                ParentItem.IsExpanded = !ParentItem.IsExpanded;
            }
        }

        private void TreeView_CheckIfAlreadyExisting(string text, string datatype, out bool isAlreadyExisting)
        {
            // Starts as true, so with no subscriber the text counts as already existing.
            isAlreadyExisting = true;
            CheckIfAlreadyExisting?.Invoke(text, datatype,out isAlreadyExisting);
        }

        private void TreeView_EditableTextBlockLostFocus()
        {
            // Lets drags start again once the name editor loses focus.
            isEditableTextBlockInEditMode = false;
        }

        // Raccorde le nom modifiable d'un élément de l'arbre (Loaded revient à chaque affichage)
        private void ElementPanel_Loaded(object sender, RoutedEventArgs e)
        {
            // First throws if the panel holds no UC_EditableTextBlock, so every panel wired to
            // this handler must contain one.
            Tools.UC_EditableTextBlock textblock = ((Panel)sender).Children.OfType<Tools.UC_EditableTextBlock>().First();
            // Removing a handler that is not attached does nothing, so each pair leaves exactly
            // one subscription however often the panel is loaded.
            textblock.IsKeyboardFocusWithinChanged -= UC_IsKeyboardFocusWithinChanged;
            textblock.IsKeyboardFocusWithinChanged += UC_IsKeyboardFocusWithinChanged;
            textblock.CheckIfAlreadyExisting -= TreeView_CheckIfAlreadyExisting;
            textblock.CheckIfAlreadyExisting += TreeView_CheckIfAlreadyExisting;
            textblock.EditableTextBlockLostFocus -= TreeView_EditableTextBlockLostFocus;
            textblock.EditableTextBlockLostFocus += TreeView_EditableTextBlockLostFocus;
        }

        private void BT_ProjectElmtDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bool hasSubElement = false;
                // Reads the selection through MainWindow.treeProject; with no selection nothing is
                // deleted.
                if (MainWindow.treeProject.TV_TreeProject.SelectedItem == null) return;
                if (MainWindow.treeProject.TV_TreeProject.SelectedItem.GetType() == typeof(Building))
                {
                    Building building = MainWindow.treeProject.TV_TreeProject.SelectedItem as Building;
                    // Buildings and storeys are checked in storage for child containers, and rooms
                    // for flow controllers, before deletion.
                    hasSubElement = DataAccessTool.HasSubElementContainer(building.ElementId);
                }
                else if (MainWindow.treeProject.TV_TreeProject.SelectedItem.GetType() == typeof(BuildingStorey))
                {
                    BuildingStorey buildingStorey = MainWindow.treeProject.TV_TreeProject.SelectedItem as BuildingStorey;
                    hasSubElement = DataAccessTool.HasSubElementContainer(buildingStorey.ElementId);
                }
                else if (MainWindow.treeProject.TV_TreeProject.SelectedItem.GetType() == typeof(Space))
                {
                    Space space = MainWindow.treeProject.TV_TreeProject.SelectedItem as Space;
                    hasSubElement = DataAccessTool.HasFlowController(space.ElementId);
                }

                // When children exist, the user must confirm and Yes runs DeleteTreeElement.
                // Otherwise it runs at once; for a selected flow controller none of its branches
                // match and nothing is removed.
                if (hasSubElement)
                {
                    windowsMessage = new WD_Message();
                    windowsMessage.LA_TitleTransfertDiagnostic.Content = MainWindow.translatorManager.translatorManagerTitle.messageBoxDeleteTitleElementWithSubElements;
                    windowsMessage.TB_Title.Text = MainWindow.translatorManager.translatorManagerMessages.messageBoxDeleteElementWithSubElements;
                    windowsMessage.TB_Title.Margin = new Thickness(-22, 5, 10, 10);
                    windowsMessage.LA_LibBtnCloseOrIgnoreOrYes.Content = MainWindow.translatorManager.translatorManagerLabels.yes;
                    windowsMessage.BT_CloseOrIgnoreOrYes.Click += new RoutedEventHandler(DeleteTreeElement);
                    windowsMessage.BO_NoOrRetry.Visibility = Visibility.Visible;
                    windowsMessage.LA_NoOrRetry.Content = MainWindow.translatorManager.translatorManagerLabels.no;
                    windowsMessage.BT_NoOrRetry.Click += new RoutedEventHandler(BT_NoOrRetry_Click);
                    windowsMessage.OpenWindow();
                }
                else
                {
                    DeleteTreeElement(sender, e);
                }


            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void DeleteTreeElement(object sender, RoutedEventArgs e)
        {
            try
            {
                if (MainWindow.treeProject.TV_TreeProject.SelectedItem == null) return;
                // Each branch clears grid rows pointing to controllers inside the element, deletes
                // the stored tree data, updates the project date, and removes the element from the
                // model.
                if (MainWindow.treeProject.TV_TreeProject.SelectedItem.GetType() == typeof(Building))
                {
                    Building building = MainWindow.treeProject.TV_TreeProject.SelectedItem as Building;
                    // The building's flow controllers are listed before its data is deleted, so
                    // the matching grid rows can still be found afterward.
                    ObservableCollection<FlowController> flowControllerBuildingList = DataAccessTool.GetBuildingFlowControllerList(building.ElementId);
                    foreach (RoomController roomController in MainWindow.listRoomController.DG_RoomController.Items)
                    {
                        // A grid row whose FlowControllerId matches any listed controller is
                        // detached; for example, with controllers 7 and 9 in the building, a row
                        // holding 7 gets 0 and an empty Link.
                        if (flowControllerBuildingList.Where(fc => fc.ElementId == roomController.FlowControllerId).Count() > 0)
                        {
                            roomController.FlowControllerId = 0;
                            roomController.Link = "";
                        }
                    }
                    DataAccessTool.DeleteBuildingTreeData(building);
                    DataAccessTool.UpdateDateInProjet(MainWindow.SelectedProjectId);
                    ((MainWindow.treeProject.DataContext as ObservableCollection<Building>) as ObservableCollection<Building>).Remove(building);
                }
                else if (MainWindow.treeProject.TV_TreeProject.SelectedItem.GetType() == typeof(BuildingStorey))
                {
                    BuildingStorey buildingStorey = MainWindow.treeProject.TV_TreeProject.SelectedItem as BuildingStorey;
                    ObservableCollection<FlowController> flowControllerBuildingStoreyList = DataAccessTool.GetBuildingStoreyFlowControllerList(buildingStorey.ElementId);
                    foreach (RoomController roomController in MainWindow.listRoomController.DG_RoomController.Items)
                    {
                        if (flowControllerBuildingStoreyList.Where(fc => fc.ElementId == roomController.FlowControllerId).Count() > 0)
                        {
                            roomController.FlowControllerId = 0;
                            roomController.Link = "";
                        }
                    }
                    DataAccessTool.DeleteBuildingStoreyTreeData(buildingStorey);
                    DataAccessTool.UpdateDateInProjet(MainWindow.SelectedProjectId);
                    // The storey's parent building is found by walking up from the cached selected
                    // container, so SelectedTreeViewItem must belong to the current selection.
                    FrameworkElement selectedElement = MainWindow.treeProject.SelectedTreeViewItem as FrameworkElement;
                    TreeViewItem ParentItem = GetControlParent(selectedElement) as TreeViewItem;
                    Building itemBuilding = ParentItem.Header as Building;
                    itemBuilding.RemoveBuildingStorey(buildingStorey);
                }
                else if (MainWindow.treeProject.TV_TreeProject.SelectedItem.GetType() == typeof(Space))
                {
                    Space space = MainWindow.treeProject.TV_TreeProject.SelectedItem as Space;
                    // For a room, the in-memory controller list is used instead of a storage
                    // query.
                    ObservableCollection<FlowController> flowControllerList = space.FlowControllers;
                    foreach (RoomController roomController in MainWindow.listRoomController.DG_RoomController.Items)
                    {
                        if (flowControllerList.Where(fc => fc.ElementId == roomController.FlowControllerId).Count() > 0)
                        {
                            roomController.FlowControllerId = 0;
                            roomController.Link = "";
                        }
                    }
                    DataAccessTool.DeleteSpaceTreeData(space);
                    DataAccessTool.UpdateDateInProjet(MainWindow.SelectedProjectId);
                    FrameworkElement selectedElement = MainWindow.treeProject.SelectedTreeViewItem as FrameworkElement;
                    TreeViewItem ParentItem = GetControlParent(selectedElement) as TreeViewItem;
                    // A room's parent item may be either a building or a storey, so both header
                    // types are checked.
                    if (ParentItem.Header.GetType() == typeof(Building))
                    {
                        Building itemBuilding = ParentItem.Header as Building;
                        itemBuilding.RemoveSpace(space);
                    }
                    if (ParentItem.Header.GetType() == typeof(BuildingStorey))
                    {
                        BuildingStorey itemBuildingStorey = ParentItem.Header as BuildingStorey;
                        itemBuildingStorey.RemoveSpace(space);
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void BT_NoOrRetry_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Closes whichever confirmation dialog is stored in windowsMessage.
                windowsMessage.CloseWindow();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            
        }

        private ItemsControl GetControlParent(FrameworkElement item)
        {
            // Same walk as GetSelectedTreeViewItemParent, but if the walk throws, the error is
            // logged and null is returned.
            DependencyObject parent = null;

            try
            {
                parent = VisualTreeHelper.GetParent(item);
                while (!(parent is TreeViewItem || parent is TreeView))
                {
                    parent = VisualTreeHelper.GetParent(parent);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }

            return parent as ItemsControl;
        }

        #region Add Tree Element
        private void BT_ProjectAddBuilding_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The tree's DataContext must be the ObservableCollection of buildings; adding to
                // it shows the new building.
                var buildings = MainWindow.treeProject.DataContext as ObservableCollection<Building>;
                // The default name comes from the translated building prefix and the selected
                // project, then the row is created and its id is used for the model object.
                string defaultBuildingName = DataAccessTool.GetBuildingDefaultName(MainWindow.translatorManager.translatorManagerVariables.defaultBuildingPrefix, MainWindow.SelectedProjectId);
                int buildingId = DataAccessTool.CreateBuilding(defaultBuildingName, MainWindow.SelectedProjectId);
				DataAccessTool.UpdateDateInProjet(MainWindow.SelectedProjectId);
				Building newBuilding = new Building(defaultBuildingName, buildingId);
                buildings.Add(newBuilding);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void BT_ProjectAddBuildingStorey_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string defaultBuildingStoreyName = DataAccessTool.GetBuildingStoreyDefaultName(MainWindow.translatorManager.translatorManagerVariables.defaultBuildingStoreyPrefix, MainWindow.SelectedProjectId);
                // Requires a selected Building, which matches when SelectedItemChanged enables Add
                // Floor; any other selection makes this null and the error is logged.
                var SelectedBuilding = MainWindow.treeProject.TV_TreeProject.SelectedItem as Building;
                int buildingStoreuId = DataAccessTool.CreateBuildingStorey(defaultBuildingStoreyName, SelectedBuilding.ElementId);
				DataAccessTool.UpdateDateInProjet(MainWindow.SelectedProjectId);
				BuildingStorey newBuildingStorey = new BuildingStorey(defaultBuildingStoreyName, buildingStoreuId);
                SelectedBuilding.AddBuildingStorey(newBuildingStorey);
                // Expands the cached selected item so the new storey is visible.
                MainWindow.treeProject.ExpandSelectedTreeViewItem(true);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void BT_ProjectAddRoom_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The default name is requested before the parent type is checked, so it is
                // fetched even when no room is created.
                string defaultSpaceName = DataAccessTool.GetSpaceDefaultName(MainWindow.translatorManager.translatorManagerVariables.defaultSpacePrefix, MainWindow.SelectedProjectId);
                // A room can be created under a building or a storey; with any other selection
                // nothing is created, but the selected item is still expanded.
                if (MainWindow.treeProject.TV_TreeProject.SelectedItem.GetType() == typeof(Building))
                {
                    var SelectedBuilding = MainWindow.treeProject.TV_TreeProject.SelectedItem as Building;
                    int spaceId = DataAccessTool.CreateSpace(defaultSpaceName, SelectedBuilding.ElementId);
					DataAccessTool.UpdateDateInProjet(MainWindow.SelectedProjectId);
					Space newSpace = new Space(defaultSpaceName, spaceId);
                    SelectedBuilding.AddSpace(newSpace);
                }
                else if (MainWindow.treeProject.TV_TreeProject.SelectedItem.GetType() == typeof(BuildingStorey))
                {
                    var SelectedBuildingStorey = MainWindow.treeProject.TV_TreeProject.SelectedItem as BuildingStorey;
                    int spaceId = DataAccessTool.CreateSpace(defaultSpaceName, SelectedBuildingStorey.ElementId);
					DataAccessTool.UpdateDateInProjet(MainWindow.SelectedProjectId);
					Space newSpace = new Space(defaultSpaceName, spaceId);
                    SelectedBuildingStorey.AddSpace(newSpace);
                }
                MainWindow.treeProject.ExpandSelectedTreeViewItem(true);
            }
            catch(Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        #endregion Add Tree Element

        /// <summary>
        /// Update Room Controller.Link fiel if parent space name changing
        /// </summary>
        /// <param name="space"></param>
        private void UpdateRoomControllerList(Space space)
        {
            // Every grid row whose FlowControllerId matches one of the room's controllers takes
            // the room's current name; for example, renaming to "Lab" sets Link to "Lab" on each
            // matching row.
            try
            {
                foreach (FlowController flow in space.FlowControllers)
                {
                    foreach (RoomController rc in (MainWindow.listRoomController.DG_RoomController.Items))
                    {
                        if (rc.FlowControllerId == flow.ElementId)
                        {
                            rc.Link = space.ElementName;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        public void BT_YesOne_Click(object sender, RoutedEventArgs e)
        {
            try
            { 
                // sender is the confirmation's Yes button, whose DataContext BT_YesOne_Click's
                // caller set to the flow controller.
                FlowController FlowController = (FlowController)((Button)sender).DataContext;
                // Stored data is deleted and the project date updated before the tree model is
                // changed.
                DataAccessTool.DeleteFlowControllerTreeData(FlowController.ElementId);
                DataAccessTool.UpdateDateInProjet(MainWindow.SelectedProjectId);
                // The owning room is found by searching the tree data for the flow controller's id.
                UnlinkRoom(FlowController, e);
                // Grid rows that pointed to the deleted controller are detached by resetting their
                // id to 0 and clearing Link.
                foreach (RoomController rc in (MainWindow.listRoomController.DG_RoomController.Items))
                {
                    if (rc.FlowControllerId == FlowController.ElementId)
                    {
                        rc.FlowControllerId = 0;
                        rc.Link = "";
                    }
                }

                // The open room tab's header is read to see whether it shows this controller.
                UC_TabItem tabItemHeader = (UC_TabItem)MainWindow.listRoomController.TI_Item.Header;

                // The tab is closed when its title text equals the controller's name.
                if (FlowController.ElementName ==  tabItemHeader.LA_TitleRoom.Text)
				{
					MainWindow.listRoomController.CloseTabItemRoom(MainWindow.listRoomController.TI_Item);
				}
			}
			catch (Exception ex)
            {
                MainWindow.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
    }
}
