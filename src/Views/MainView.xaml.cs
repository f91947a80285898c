/*
 * Master-detail shell: picking a menu entry creates that entry's page type and shows it as the
 * detail.
 */
using Xamarin.Forms;

using Lansavan.Core.ViewModels;

using Menu = Lansavan.Core.ViewModels.Menu;

namespace Lansavan.Core.Views
{
	public partial class MainView : MasterDetailPage
	{
		public MainView()
		{
			NavigationPage.SetHasNavigationBar(this, false);

			InitializeComponent();

			MasterPage.List.ItemSelected += OnSelect;

			BindingContext = new MainViewModel();
		}

		private void OnSelect(object sender, SelectedItemChangedEventArgs e)
		{
			var item = e.SelectedItem as Menu;
			if (item == null) return;

			Detail = new NavigationPage((Page)System.Activator.CreateInstance(item.Tipo));
			// Clearing the selection raises ItemSelected again with null, which the check above
			// ignores, and lets the same entry be picked again.
			MasterPage.List.SelectedItem = null;
			IsPresented = false;
		}        
	}
}
