/*
 * Navigates within the current master-detail page: agenda details are pushed onto the detail's
 * stack, while settings replace the detail and close the menu.
 */
using System.Threading.Tasks;

using Xamarin.Forms;

using Lansavan.Core.ViewModels.Services;

using DTO = Lansavan.Core.Models;

namespace Lansavan.Core.Views.Services
{
	public class NavigationService : INavigationService
	{
		async Task INavigationService.NavigateToDetalheAgenda(DTO.AgendaMobile agenda)
		{
			await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new AgendaDetalheView(agenda));
		}

		void INavigationService.NavigateToConfiguracao()
		{
			var masterDetail = Application.Current.MainPage as MasterDetailPage;
			// Does nothing when the main page is not master-detail, for example on the login
			// screen.
			if (masterDetail == null) return;

			masterDetail.Detail = new NavigationPage(new ConfiguracaoView());
			masterDetail.IsPresented = false;
		}
	}
}
