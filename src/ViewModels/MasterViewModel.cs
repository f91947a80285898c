/*
 * Backs the side menu. It shows the user name from App.Sistema, wires the logout and settings
 * commands, and builds the menu list. The list starts with one fixed entry and is returned at
 * once, while a background request asks the server which processes the user may use and appends
 * extra entries on the main thread. On a request error or exception, a message is shown and the
 * main page is replaced with a new MainView.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;

using Newtonsoft.Json;

using Xamarin.Forms;

using Lansavan.Core.ViewModels.Services;
using Lansavan.Core.Http;

using DTO = Lansavan.Core.Models;
using Lansavan.Core.Views;

namespace Lansavan.Core.ViewModels
{
	public class MasterViewModel : ViewModelBase
	{
		#region Fields

		ObservableCollection<Menu> _lista;
		string _nome;
		bool _enableClinicas;
		#endregion

		#region Properties

		public ObservableCollection<Menu> Lista { get { return _lista; } set { _lista = value; Notify("Lista"); } }

		public string Nome { get { return _nome; } set { _nome = value; Notify("Nome"); } }
		public bool EnableClinicas { get { return _enableClinicas; } set { _enableClinicas = value; Notify("EnableClinicas"); } }

		public ICommand LogoutCommand { get; set; }
		public ICommand ConfiguracaoCommand { get; set; }


		public IMessageService Message;
		public INavigationService Navigation;
		#endregion

		public MasterViewModel()
		{
			Message = DependencyService.Get<IMessageService>(DependencyFetchTarget.GlobalInstance);
			Navigation = DependencyService.Get<INavigationService>(DependencyFetchTarget.GlobalInstance);

			Nome = App.Sistema.NomeUsuario;

			LogoutCommand = new Command(Logout);
			ConfiguracaoCommand = new Command(Configuracao);

			Lista = GetMenu();
		}

		ObservableCollection<Menu> GetMenu()
		{
			var lista = new ObservableCollection<Menu>()
			{
				new Menu(){ Option = "Minhas Agendas", Image = "calendar2.png", Tipo = typeof(AgendaView) },
			};
			// The caller gets the list before the request finishes, so bindings show the fixed
			// entry first and later additions through the collection's change events.
			Task.Run(() => ConsultarProcessos(lista));
			return lista;
		}

		/// <summary>
		/// Because this is async void, exceptions cannot reach a caller; the catch below is the
		/// only place failures are handled.
		/// </summary>
		async void ConsultarProcessos(ObservableCollection<Menu> lista)
		{
			try
			{
				// Posts the whole App.Sistema object, serialized as JSON, to GetProcessoMobile on
				// Configuracao.
				var requestProcessos = await APIRequestFactory.ApiRequest(
				App.Sistema,
				"Configuracao",
				"GetProcessoMobile",
				APIRequestFactory.HttpMethod.POST,
				JsonConvert.SerializeObject(App.Sistema));

				if (requestProcessos.HasError)
				{
					// This runs on a thread-pool thread started by Task.Run, so the alert and page
					// change must be marshalled to the main thread.
					Device.BeginInvokeOnMainThread(() => {
						Message.ShowAsync($"Houve um erro ao consultar o Menu. Tente Novamente. Erro: {requestProcessos.ErrorMessage}");
						Application.Current.MainPage = new MainView();
					});
					return;
				}

				// The body is expected to be a JSON array of process names; a null result, for
				// example a body of "null", leaves only the fixed entry.
				var processos = JsonConvert.DeserializeObject<List<string>>(requestProcessos.Result);

				if (processos == null) return;

				// Only "TodasAgendaConsulta" adds an entry, and it is added once for each time
				// that name appears in the array.
				foreach (var processo in processos)
				{
					// The collection may already be bound to the list view, so items are added on the main thread.
					if (processo == "TodasAgendaConsulta") Device.BeginInvokeOnMainThread(() => lista.Add(new Menu() { Option = "Todas Agendas", Image = "calendar3.png", Tipo = typeof(TodasAgendasView) }));					
				}
			}
			catch (Exception e) { Device.BeginInvokeOnMainThread(() => {
				Message.ShowAsync($"Houve um erro ao consultar o Menu. Tente Novamente. Erro: {e.Message}");
				Application.Current.MainPage = new MainView();
			}); }
		}

		void Logout()
		{
			// Clears the local database and returns to the login page, both on the main thread.
			Device.BeginInvokeOnMainThread(() => {
				App.Database.Remover();
				Application.Current.MainPage = new LoginView();
			});
		}

		void Configuracao()
		{
			Navigation.NavigateToConfiguracao();
		}
	}
}
