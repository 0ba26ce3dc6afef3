/*
 * A WPF user control for one item row that makes itself its own DataContext, so its XAML can bind
 * to the display properties declared here. Clicks on its param, update, delete and copy buttons
 * are passed on through matching events that carry the row's Index, which lets one handler serve
 * many rows. Childs holds nested rows of the same type.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace Product_Configuration_Tool.UC.ItemsList.ItemsListCheckBox
{
    /// <summary>
    /// Logique d'interaction pour UC_ItemsListCheckBox.xaml
    /// </summary>
    public partial class UC_ItemsListCheckBox
    {
        public delegate void ParamClickHandler(object sender, RoutedEventArgs e, int index);

        /// <summary>
        /// Same shape as the other handlers plus a flag; UpdateOnClick always passes true for it.
        /// </summary>
        public delegate void UpdateClickHandler(object sender, RoutedEventArgs e, int index, bool isOnUpdate);

        public delegate void DeleteClickHandler(object sender, RoutedEventArgs e, int index);

        public delegate void CopyClickHandler(object sender, RoutedEventArgs e, int index);

        public event ParamClickHandler ParamCommandButton;

        public event UpdateClickHandler UpdateCommandButton;

        public event DeleteClickHandler DeleteCommandButton;

        public event CopyClickHandler CopyCommandButton;

        public ObservableCollection<UC_ItemsListCheckBox> Childs { get; set; }

        public string Reference { get; set; }

        public string Id { get; set; }

        public Visibility IdVisibility { get; set; }

        public int WidthInfo { get; set; }

        public string Info { get; set; }

        /// <summary>
        /// The Visibility properties not set in the constructor start at the enum default,
        /// Visibility.Visible, so those buttons show unless a caller hides them.
        /// </summary>
        public Visibility ParamVisibility { get; set; }

        public string ParamToolTip { get; set; }

        public Visibility UpdateVisibility { get; set; }

        public string UpdateToolTip { get; set; }

        public Visibility DeleteVisibility { get; set; }

        public string DeleteToolTip { get; set; }

        public Visibility CopyVisibility { get; set; }

        public string CopyToolTip { get; set; }

        /// <summary>
        /// Never set here and 0 by default, so callers must assign it or every row reports index 0.
        /// </summary>
        public int Index { get; set; }

        public UC_ItemsListCheckBox()
        {
            InitializeComponent();
            // Created before DataContext is set, so Childs starts as an empty list rather than
            // null.
            Childs = new ObservableCollection<UC_ItemsListCheckBox>();
            // Unlike the other buttons, Copy starts hidden; Hidden still keeps its layout space.
            CopyVisibility = Visibility.Hidden;
            DataContext = this;
        }

        private void ParamOnClick(object sender, RoutedEventArgs e)
        {
            // An event with no subscribers is null, so without this check a click would throw;
            // with it, the click is ignored.
            if (ParamCommandButton != null)
            {
                ParamCommandButton(sender, e, Index);
            }
        }

        private void UpdateOnClick(object sender, RoutedEventArgs e)
        {
            if (UpdateCommandButton != null)
            {
                // Always reports true for isOnUpdate.
                UpdateCommandButton(sender, e, Index, true);
            }
        }

        private void DeleteOnClick(object sender, RoutedEventArgs e)
        {
            if (DeleteCommandButton != null)
            {
                DeleteCommandButton(sender, e, Index);
            }
        }

        private void CopyOnClick(object sender, RoutedEventArgs e)
        {
            if (CopyCommandButton != null)
            {
                CopyCommandButton(sender, e, Index);
            }
        }
    }
}
