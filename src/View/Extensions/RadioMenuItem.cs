using System.Windows.Controls;
using System.Linq;

namespace AlteNex.View.Extensions
{
	public class RadioMenuItem : MenuItem
	{
		public string GroupName { get; set; }

		protected override void OnClick()
		{
			ItemsControl parent = Parent as ItemsControl;
			if (parent != null)
			{
				// Loop through all of the items (menu items) in the collection of the parent ItemsControl (the parent menu)
				RadioMenuItem currentlyChecked = parent.Items.OfType<RadioMenuItem>().FirstOrDefault(i => i.GroupName == GroupName && i.IsChecked);
				if (currentlyChecked != null)
					currentlyChecked.IsChecked = false;

				this.IsChecked = true;
			}
			base.OnClick();
		}
	}
}
