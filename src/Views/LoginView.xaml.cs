/*
 * Login page; its constructor only loads the XAML layout.
 */
using Xamarin.Forms;

namespace Lansavan.Core.Views
{
	public partial class LoginView : ContentPage
	{
		public LoginView()
		{
			InitializeComponent();
		}
	}
}
