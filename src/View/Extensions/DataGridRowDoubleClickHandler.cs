using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AlteNex.View.Extensions
{
	public sealed class DataGridRowDoubleClickHandler : FrameworkElement
	{
		public static readonly DependencyProperty MethodNameProperty =
				DependencyProperty.RegisterAttached("MethodName", typeof(string), typeof(DataGridRowDoubleClickHandler),
					new PropertyMetadata((o, e) =>
						{
							if (o is DataGrid)
								new DataGridRowDoubleClickHandler((DataGrid)o);
						}
					)
				);

		public static string GetMethodName(DataGrid dataGrid)
		{
			if (dataGrid == null)
				throw new ArgumentNullException(nameof(dataGrid));

			return (string)dataGrid.GetValue(MethodNameProperty);
		}

		public static void SetMethodName(DataGrid dataGrid, string value)
		{
			if (dataGrid == null)
				throw new ArgumentNullException(nameof(dataGrid));

			dataGrid.SetValue(MethodNameProperty, value);
		}

		/// <summary>
		/// Attaches the double click handler to every row of the grid.
		/// A double click on a selected row invokes the named method on the data context.
		/// </summary>
		/// <param name="dataGrid"> The datagrid to attach this functionality to.</param>
		public DataGridRowDoubleClickHandler(DataGrid dataGrid)
		{
			MouseButtonEventHandler handler =
				(sender, args) =>
				{
					DataGridRow row = sender as DataGridRow;

					if ((row != null && row.IsSelected))
					{
						string methodName = GetMethodName(dataGrid);
						var method = dataGrid.DataContext.GetType().GetMethod(methodName);
						if (method == null)
							throw new MissingMethodException(methodName);

						method.Invoke(dataGrid.DataContext, null);
					}
				};

			dataGrid.LoadingRow += (s, e) => e.Row.MouseDoubleClick += handler;
			dataGrid.UnloadingRow += (s, e) => e.Row.MouseDoubleClick -= handler;
		}
	}
}
