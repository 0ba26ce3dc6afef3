using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Product_Configuration_Tool
{
    /// <summary>
    /// Lets the user drag a row of a DataGrid: once the pressed mouse leaves the drag threshold,
    /// the row's item (a T) is the data of a Move drag and drop, dropped for example on the
    /// project tree.
    /// </summary>
    public class DataGridDragDropManager<T> where T : class
    {
        private readonly DataGrid dataGrid;
        private Point ptMouseDown;
        private T itemToDrag;

        public DataGridDragDropManager(DataGrid dataGrid)
        {
            this.dataGrid = dataGrid;
            dataGrid.PreviewMouseLeftButtonDown += DataGrid_PreviewMouseLeftButtonDown;
            dataGrid.PreviewMouseMove += DataGrid_PreviewMouseMove;
        }

        private void DataGrid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement source = e.OriginalSource as FrameworkElement;
            itemToDrag = source == null ? null : source.DataContext as T;
            ptMouseDown = MouseUtilities.GetMousePosition(dataGrid);
        }

        private void DataGrid_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (itemToDrag == null || e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }
            Vector moved = MouseUtilities.GetMousePosition(dataGrid) - ptMouseDown;
            if (Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance)
            {
                return;
            }
            T item = itemToDrag;
            itemToDrag = null;
            DragDrop.DoDragDrop(dataGrid, item, DragDropEffects.Move);
        }
    }
}
