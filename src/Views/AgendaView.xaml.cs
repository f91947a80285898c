/*
 * Lists the appointments one server action returns; tapping a row opens its detail.
 */
using Xamarin.Forms;

using Lansavan.Core.ViewModels;

using DTO = Lansavan.Core.Models;

namespace Lansavan.Core.Views
{
	/// <summary>
	/// Minhas Agendas: the user's own appointments.
	/// </summary>
	public partial class AgendaView : ContentPage
	{
		public AgendaView() : this("GetMinhasAgendas") { }

		protected AgendaView(string acao)
		{
			InitializeComponent();

			BindingContext = new AgendaViewModel(acao);
		}

		protected void OnSelect(object sender, SelectedItemChangedEventArgs e)
		{
			var agenda = e.SelectedItem as DTO.AgendaMobile;
			if (agenda == null) return;

			// Clearing the selection lets the same row fire again; the null check above ignores
			// the event this clearing raises.
			ListAgenda.SelectedItem = null;
			((AgendaViewModel)BindingContext).Abrir(agenda);
		}
	}
}
