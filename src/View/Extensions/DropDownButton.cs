using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace AlteNex.View.Extensions
{
    public class DropDownButton : ToggleButton
    {
        /// <summary>
        /// Creates a new drop down button.
        /// </summary>
        public DropDownButton()
        {
            Binding mb = new Binding("Menu.IsOpen") { Source = this };
            this.SetBinding(IsCheckedProperty, mb);
            this.DataContextChanged += (sender, args) => 
            {
                if (Menu != null)
                    this.Menu.DataContext = DataContext;
            };
        }

        /// <summary>
        /// Represents the associated context menu.
        /// </summary>
        public static readonly DependencyProperty MenuProperty =
            DependencyProperty.Register("Menu", typeof(ContextMenu), typeof(DropDownButton), new UIPropertyMetadata(null, OnMenuChanged));

        /// <summary>
        /// Gets or sets the menu which this drop down button is hosting.
        /// </summary>
        public ContextMenu Menu
        {
            get { return (ContextMenu)GetValue(MenuProperty); }
            set { SetValue(MenuProperty, value); }
        }

        /// <summary>
        /// Responds to menu changes.
        /// </summary>
        private static void OnMenuChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var button = (DropDownButton)d;
            ((ContextMenu)e.NewValue).DataContext = button.DataContext;
        }

        /// <summary>
        /// Forces the context menu to open when the dropdown button is clicked. 
        /// </summary>
        protected override void OnClick()
        {
            if (Menu != null)
            {
				Menu.PlacementTarget = this;
                Menu.Placement = PlacementMode.Bottom;
                Menu.IsOpen = true;
            }
        }
    }
}
