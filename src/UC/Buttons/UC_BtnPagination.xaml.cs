/*
 * A page button for pagination that swaps its inner button's style between the selected and
 * unselected styles from application resources, and re-raises the inner button's click through its
 * own Command event.
 */
namespace Product_Configuration_Tool.UC.Buttons
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Логика взаимодействия для UC_BtnPagination.xaml
    /// </summary>
    public partial class UC_BtnPagination : UserControl
    {
        private bool _isSelected;

        public delegate void ClickHandler(object sender, RoutedEventArgs e);

        public event ClickHandler Command;

        public UC_BtnPagination()
        {
            InitializeComponent();
        }

        public bool IsSelected
        {
            get
            {
                return this._isSelected;
            }
            set
            {
                this._isSelected = value;
                // Both styles are looked up in application resources on every set, so setting the
                // same value again reapplies the style.
                this.BT_Page.Style = value ? (Style)Application.Current.FindResource("styleButtonPaginationSelected") : (Style)Application.Current.FindResource("styleButtonPagination");
            }
        }

        private void ButtonOnClick(object sender, RoutedEventArgs e)
        {
            if (this.Command != null)
            {
                // Passes this control rather than the inner button as sender, so handlers can read
                // IsSelected; if nothing subscribes, the click is ignored.
                this.Command.Invoke(this, e);
            }
        }
    }
}
