using System;
using System.Windows;

namespace Copy_Color_Legend.View
{
	/// <summary>
	/// Interaction logic for CCL_View.xaml
	/// </summary>
	public partial class CCL_View : Window, IDisposable
    {
		public CCL_View()
		{
			this.InitializeComponent();
        }
		// Dummy Dispose function
		public void Dispose()
		{
			// Dispose only closes the window, so both the using block and the close request end
			// ShowDialog.
			this.Close();
		}

	}
}
