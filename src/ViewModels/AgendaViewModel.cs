/*
 * Loads appointments from the server in the background and opens a chosen one. The constructor
 * resolves the message and navigation services, then starts Consultar on a pool thread. Consultar
 * posts App.Sistema to the given Agenda action, then sets Lista or shows the error on the main
 * thread, so bound views update there.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Newtonsoft.Json;

using Xamarin.Forms;

using Lansavan.Core.Http;
using Lansavan.Core.ViewModels.Services;

using DTO = Lansavan.Core.Models;

namespace Lansavan.Core.ViewModels
{
	/// <summary>
	/// The appointments that one server action answers; Minhas Agendas and Todas Agendas differ only in the action.
	/// </summary>
	public class AgendaViewModel : ViewModelBase
	{
		List<DTO.AgendaMobile> _lista;

		public List<DTO.AgendaMobile> Lista { get { return _lista; } set { _lista = value; Notify("Lista"); } }

		public IMessageService Message;
		public INavigationService Navigation;

		public AgendaViewModel(string acao)
		{
			Message = DependencyService.Get<IMessageService>(DependencyFetchTarget.GlobalInstance);
			Navigation = DependencyService.Get<INavigationService>(DependencyFetchTarget.GlobalInstance);

			// Not awaited, so the constructor returns at once and Lista stays null until a
			// successful reply arrives.
			Task.Run(() => Consultar(acao));
		}

		/// <summary>
		/// As an async void method nothing can observe its exceptions, so the catch turns
		/// connection and JSON failures into a message.
		/// </summary>
		async void Consultar(string acao)
		{
			try
			{
				var request = await APIRequestFactory.ApiRequest(App.Sistema, "Agenda", acao, APIRequestFactory.HttpMethod.POST, JsonConvert.SerializeObject(App.Sistema));

				if (request.HasError)
				{
					Device.BeginInvokeOnMainThread(() => Message.ShowAsync($"Houve um erro ao consultar a Agenda. Erro: {request.ErrorMessage}"));
					return;
				}

				var lista = JsonConvert.DeserializeObject<List<DTO.AgendaMobile>>(request.Result);
				Device.BeginInvokeOnMainThread(() => Lista = lista);
			}
			catch (Exception e) { Device.BeginInvokeOnMainThread(() => Message.ShowAsync($"Houve um erro ao consultar a Agenda. Erro: {e.Message}")); }
		}

		public void Abrir(DTO.AgendaMobile agenda)
		{
			// The navigation task is not awaited.
			Navigation.NavigateToDetalheAgenda(agenda);
		}
	}
}
