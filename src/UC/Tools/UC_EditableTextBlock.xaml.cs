/*
 * A WPF user control that shows a text value and lets the user edit it in place: a double-click
 * turns on IsInEditMode, which also snapshots Text into oldText. While editing, the text box is
 * bound two-way to Text with a regex validation rule. Enter leaves edit mode unless the
 * CheckIfAlreadyExisting subscriber reports a duplicate. Escape restores the snapshot. Losing
 * focus trims the text, reverts it on a duplicate, and then raises the lost-focus and updated
 * events. The many string-typed dependency properties hold appearance values for the text block
 * and text box, each with its own default.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using static Product_Configuration_Tool.App;

namespace Product_Configuration_Tool.UC.Tools
{
    public partial class UC_EditableTextBlock : UserControl
    {
        /// <summary>
        /// Snapshot of Text taken when edit mode turns on. Escape, or a duplicate reported on focus
        /// loss, restores it. It stays null until the first time edit mode is entered.
        /// </summary>
        private string oldText;

        public UC_EditableTextBlock()
        {
            InitializeComponent();
            // Focusable lets the control itself take keyboard focus. A null FocusVisualStyle stops
            // WPF from drawing the focus rectangle around it.
            this.Focusable = true;
            this.FocusVisualStyle = null;

            // The double-click hint tooltip is only assigned when a translator manager exists;
            // otherwise the control has no tooltip.
            if (MainWindow.translatorManager != null) {
                this.ToolTip = MainWindow.translatorManager.translatorManagerToolTip.doubleclickProject;
            }
        }

        #region "EditableTextBlock text manager"

        public event EditableTextBlockEventHandler EditableTextBlockUpdated;

        public event EditableTextBlockLostFocusEventHandler EditableTextBlockLostFocus;

        /// <summary>
        /// The handler reports through an out bool. With several subscribers, each writes the same
        /// variable, so only the last subscriber's value is seen by the caller.
        /// </summary>
        public event CheckIfAlreadyExistingEventHandler CheckIfAlreadyExisting;

        public string OldText
        {
            get { return oldText; }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(UC_EditableTextBlock), new PropertyMetadata(""));

        public bool IsEditable
        {
            get { return (bool)GetValue(IsEditableProperty); }
            set { SetValue(IsEditableProperty, value); }
        }

        public static readonly DependencyProperty IsEditableProperty =
            DependencyProperty.Register("IsEditable", typeof(bool), typeof(UC_EditableTextBlock), new PropertyMetadata(true));

        /// <summary>
        /// The getter ANDs the stored value with IsEditable, so it reads false whenever editing is
        /// disabled. The setter does nothing in that case. Values set directly through SetValue or
        /// a binding skip this wrapper, so oldText is not captured on that path.
        /// </summary>
        public bool IsInEditMode
        {
            get { return IsEditable && (bool)GetValue(IsInEditModeProperty); }
            set
            {
                if (IsEditable)
                {
                    // The snapshot is taken only on a false-to-true transition. Setting true again
                    // mid-edit therefore does not overwrite oldText with partly edited text.
                    if (value && !IsInEditMode)
                    {
                        oldText = Text;
                    }
                    SetValue(IsInEditModeProperty, value);
                }
            }
        }

        public static readonly DependencyProperty IsInEditModeProperty =
            DependencyProperty.Register("IsInEditMode", typeof(bool), typeof(UC_EditableTextBlock), new PropertyMetadata(false));

        /// <summary>
        /// An empty format is replaced by "{0}" so FormattedText still shows Text. For example,
        /// TextFormat "Room {0}" with Text "A" gives "Room A". Null is not replaced.
        /// </summary>
        public string TextFormat
        {
            get { return (string)GetValue(TextFormatProperty); }
            set {
                if (value == "") {
                    value = "{0}"; //Prevent invalid string
                }
                SetValue(TextFormatProperty, value);
            }
        }

        public static readonly DependencyProperty TextFormatProperty =
            DependencyProperty.Register("TextFormat", typeof(string), typeof(UC_EditableTextBlock), new PropertyMetadata("{0}"));

        public string FormattedText
        {
            get
            {
                // string.Format throws FormatException for a format such as "{1}", which refers to
                // a missing argument, or for one with unbalanced braces.
                return string.Format(TextFormat, Text);
            }
        }

        /// <summary>
        /// The same empty-to-"{0}" substitution as TextFormat applies here. The value is passed
        /// unchanged as the datatype argument of CheckIfAlreadyExisting.
        /// </summary>
        public string DataType
        {
            get { return (string)GetValue(DataTypeProperty); }
            set {
                if (value == "") {
                    value = "{0}"; //Prevent invalid string
                }
                SetValue(DataTypeProperty, value);
            }
        }

        public static readonly DependencyProperty DataTypeProperty =
            DependencyProperty.Register("DataType", typeof(string), typeof(UC_EditableTextBlock), new PropertyMetadata("{0}"));

        public string TextBlockFontFamily
        {
            get { return (string)GetValue(TextBlockFontFamilyProperty); }
            set { SetValue(TextBlockFontFamilyProperty, value); }
        }

        public static readonly DependencyProperty TextBlockFontFamilyProperty =
            DependencyProperty.Register("TextBlockFontFamily", typeof(string), typeof(UC_EditableTextBlock), new UIPropertyMetadata(null));

        public string TextBlockFontSize
        {
            get { return (string)GetValue(TextBlockFontSizeProperty); }
            set { SetValue(TextBlockFontSizeProperty, value); }
        }

        public static readonly DependencyProperty TextBlockFontSizeProperty =
            DependencyProperty.Register("TextBlockFontSize", typeof(string), typeof(UC_EditableTextBlock), new UIPropertyMetadata(null));

        public string TextBlockFontWeight
        {
            get { return (string)GetValue(TextBlockFontWeightProperty); }
            set { SetValue(TextBlockFontWeightProperty, value); }
        }

        /// <summary>
        /// Defaults are stored as strings: FontWeights.Normal gives "Normal" and
        /// VerticalAlignment.Center gives "Center".
        /// </summary>
        public static readonly DependencyProperty TextBlockFontWeightProperty =
            DependencyProperty.Register("TextBlockFontWeight", typeof(string), typeof(UC_EditableTextBlock), new UIPropertyMetadata(FontWeights.Normal.ToString()));

        public string TextBlockForegroundColor
        {
            get { return (string)GetValue(TextBlockForegroundColorProperty); }
            set { SetValue(TextBlockForegroundColorProperty, value); }
        }

        /// <summary>
        /// Color.ToString yields a hex ARGB string, so this default is "#FF000000".
        /// </summary>
        public static readonly DependencyProperty TextBlockForegroundColorProperty =
            DependencyProperty.Register("TextBlockForegroundColor", typeof(string), typeof(UC_EditableTextBlock), new UIPropertyMetadata(Colors.Black.ToString()));

        public string TextBlockBackgroundColor
        {
            get { return (string)GetValue(TextBlockBackgroundColorProperty); }
            set { SetValue(TextBlockBackgroundColorProperty, value); }
        }

        public static readonly DependencyProperty TextBlockBackgroundColorProperty =
            DependencyProperty.Register("TextBlockBackgroundColor", typeof(string), typeof(UC_EditableTextBlock), new UIPropertyMetadata(Colors.Transparent.ToString()));

        public string TextBlockVerticalAlignment
        {
            get { return (string)GetValue(TextBlockVerticalAlignmentProperty); }
            set { SetValue(TextBlockVerticalAlignmentProperty, value); }
        }

        public static readonly DependencyProperty TextBlockVerticalAlignmentProperty =
            DependencyProperty.Register("TextBlockVerticalAlignment", typeof(string), typeof(UC_EditableTextBlock), new UIPropertyMetadata(VerticalAlignment.Center.ToString()));

        public string TextBoxFontFamily
        {
            get { return (string)GetValue(TextBoxFontFamilyProperty); }
            set { SetValue(TextBoxFontFamilyProperty, value); }
        }

        public static readonly DependencyProperty TextBoxFontFamilyProperty =
            DependencyProperty.Register("TextBoxFontFamily", typeof(string), typeof(UC_EditableTextBlock), new UIPropertyMetadata(null));

        public string TextBoxFontSize
        {
            get { return (string)GetValue(TextBoxFontSizeProperty); }
            set { SetValue(TextBoxFontSizeProperty, value); }
        }

        public static readonly DependencyProperty TextBoxFontSizeProperty =
            DependencyProperty.Register("TextBoxFontSize", typeof(string), typeof(UC_EditableTextBlock), new UIPropertyMetadata(null));

        public string TextBoxFontWeight
        {
            get { return (string)GetValue(TextBoxFontWeightProperty); }
            set { SetValue(TextBoxFontWeightProperty, value); }
        }

        public static readonly DependencyProperty TextBoxFontWeightProperty =
            DependencyProperty.Register("TextBoxFontWeight", typeof(string), typeof(UC_EditableTextBlock), new UIPropertyMetadata(FontWeights.Normal.ToString()));

        public string TextBoxForegroundColor
        {
            get { return (string)GetValue(TextBoxForegroundColorProperty); }
            set { SetValue(TextBoxForegroundColorProperty, value); }
        }

        public static readonly DependencyProperty TextBoxForegroundColorProperty =
            DependencyProperty.Register("TextBoxForegroundColor", typeof(string), typeof(UC_EditableTextBlock), new UIPropertyMetadata(Colors.Black.ToString()));

        public string TextBoxBackgroundColor
        {
            get { return (string)GetValue(TextBoxBackgroundColorProperty); }
            set { SetValue(TextBoxBackgroundColorProperty, value); }
        }

        public static readonly DependencyProperty TextBoxBackgroundColorProperty =
            DependencyProperty.Register("TextBoxBackgroundColor", typeof(string), typeof(UC_EditableTextBlock), new UIPropertyMetadata(Colors.White.ToString()));

        public string TextBoxVerticalAlignment
        {
            get { return (string)GetValue(TextBoxVerticalAlignmentProperty); }
            set { SetValue(TextBoxVerticalAlignmentProperty, value); }
        }

        public static readonly DependencyProperty TextBoxVerticalAlignmentProperty =
            DependencyProperty.Register("TextBoxVerticalAlignment", typeof(string), typeof(UC_EditableTextBlock), new UIPropertyMetadata(VerticalAlignment.Center.ToString()));

        /// <summary>
        /// Kept as a string and converted with Convert.ToInt32 in TextBox_Loaded. A non-numeric
        /// value makes that conversion throw FormatException, and null converts to 0.
        /// </summary>
        public string TextBoxMaxLength
        {
            get { return (string)GetValue(TextBoxMaxLengthProperty); }
            set { SetValue(TextBoxMaxLengthProperty, value); }
        }

        public static readonly DependencyProperty TextBoxMaxLengthProperty =
            DependencyProperty.Register("TextBoxMaxLength", typeof(string), typeof(UC_EditableTextBlock), new UIPropertyMetadata("10"));

        public string TextBoxToolTip
        {
            get { return (string)GetValue(TextBoxToolTipProperty); }
            set { SetValue(TextBoxToolTipProperty, value); }
        }

        /// <summary>
        /// No metadata is given, so the default value is null.
        /// </summary>
        public static readonly DependencyProperty TextBoxToolTipProperty =
            DependencyProperty.Register("TextBoxToolTip", typeof(string), typeof(UC_EditableTextBlock));

        #endregion "EditableTextBlock text manager"

        #region "EditableTextBlock event manager"

        /// <summary>
        /// Runs when the edit text box loads. It focuses the box, builds the Text binding in code,
        /// then moves the caret to the end.
        /// </summary>
        private void TextBox_Loaded(object sender, RoutedEventArgs e)
        {
            TextBox text = sender as TextBox;
            text.Focus();

            // The max length string becomes the rule's MandatoryLength. With the default "10" this
            // is 10.
            int iMaxLength = Convert.ToInt32(TextBoxMaxLength);
            Binding regexBindingRule = new Binding();
            regexBindingRule.Path = new PropertyPath("Text");
            regexBindingRule.Source = this;
            regexBindingRule.Mode = BindingMode.TwoWay;
            // PropertyChanged pushes every keystroke back into Text and runs the validation rule
            // each time, not only when focus leaves.
            regexBindingRule.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            regexBindingRule.ValidationRules.Add(new RegexValidationRule { RegexText = "TextValide", MandatoryLength = iMaxLength, ErrorMessage = "Field is required !", RegexOptions = RegexOptions.IgnorePatternWhitespace });

            text.SetBinding(TextBox.TextProperty, regexBindingRule);
            // Selecting zero characters starting at Text.Length places the caret after the last
            // character with nothing selected.
            text.Select(text.Text.Length, 0);
        }

        /// <summary>
        /// The order matters here. The text is trimmed first, the duplicate check sees the trimmed
        /// value, and a duplicate reverts to oldText. Only then is edit mode cleared and the events
        /// raised, so EditableTextBlockUpdated receives the final value.
        /// </summary>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox textbox = sender as TextBox;

            bool boolAlreadyExisting = false;
            // TrimEnd(null) removes trailing whitespace only; "Kitchen  " becomes "Kitchen".
            // Leading spaces are kept.
            Text = Text.TrimEnd(null);
            if (CheckIfAlreadyExisting != null)
            {
                CheckIfAlreadyExisting(Text, DataType, out boolAlreadyExisting);
            }
            if (boolAlreadyExisting)
            {
                Text = oldText;
            }
            IsInEditMode = false;
            e.Handled = true;
            // FindResource on MainWindow.listRoomController throws ResourceNotFoundException if
            // the style key cannot be resolved from there.
            textbox.Style = (Style)MainWindow.listRoomController.FindResource("styleTextBoxNotEditable");

            if (EditableTextBlockLostFocus != null)
            {
                EditableTextBlockLostFocus();
            }
            if (EditableTextBlockUpdated != null)
            {
                EditableTextBlockUpdated(Text);
            }
        }

        /// <summary>
        /// Handles Enter and Escape; every other key passes through untouched.
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox textbox = sender as TextBox;

            if (e.Key == Key.Return)
            {
                // Enter checks the untrimmed Text; trimming happens only on focus loss. When a
                // duplicate is reported, nothing is handled and the user stays in edit mode.
                bool boolAlreadyExisting = false;
                if (CheckIfAlreadyExisting != null)
                {
                    CheckIfAlreadyExisting(Text, DataType, out boolAlreadyExisting);
                }
                if (!boolAlreadyExisting)
                {
                    IsInEditMode = false;
                    e.Handled = true;
                    // Making the text box non-focusable after committing keeps it from taking
                    // focus again once edit mode ends.
                    textbox.Focusable = false;
                    return;
                }
            }

            if (e.Key == Key.Escape)
            {
                // The text is restored before edit mode is turned off. Because oldText was
                // captured on entry, this discards every keystroke typed during this edit.
                Text = oldText;
                IsInEditMode = false;
                e.Handled = true;
                textbox.Focusable = false;
                return;
            }
        } 

        private void txtBlock_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // ClickCount is 2 only on the second click of a double-click, so single clicks
                // never start editing.
                if (e.ClickCount == 2)
                {
                    IsInEditMode = true;
                }
            }
            catch (Exception error)
            {
                // Any exception while entering edit mode is logged at low priority rather than
                // propagated to the caller.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, error, null);
            }

        }

        #endregion "EditableTextBlock event manager"

        /// <summary>
        /// Receives the final Text after focus loss, either the trimmed edit or the restored
        /// oldText.
        /// </summary>
        public delegate void EditableTextBlockEventHandler(string text);

        public delegate void EditableTextBlockLostFocusEventHandler();

        /// <summary>
        /// The subscriber sets isAlreadyExisting to true to reject the text. The caller starts it
        /// at false, so a subscriber that never assigns it is treated as reporting no duplicate.
        /// </summary>
        public delegate void CheckIfAlreadyExistingEventHandler(string text, string datatype, out bool isAlreadyExisting);
    }
}
