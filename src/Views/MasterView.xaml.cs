/*
 * A side-menu page that exposes its ListView so MainView can handle selection.
 */
using Xamarin.Forms;

namespace Lansavan.Core.Views
{
	public partial class MasterView : ContentPage
	{
		public ListView List { get { return ListMenu; } }

		public MasterView()
		{
			NavigationPage.SetHasNavigationBar(this, false);

			InitializeComponent();
		}        
	}
}
