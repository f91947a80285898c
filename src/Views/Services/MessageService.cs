/*
 * Shows a message on the current main page as an alert with a single OK button.
 */
using System.Threading.Tasks;

using Xamarin.Forms;

using Lansavan.Core.ViewModels.Services;

namespace Lansavan.Core.Views.Services
{
	public class MessageService : IMessageService
	{
		public async Task ShowAsync(string message)
		{
			await Application.Current.MainPage.DisplayAlert("VendorSoft", message, "OK");
		}
	}
}
