/*
 * Detail page for one appointment; its layout binds to an AgendaDetalheViewModel built from that
 * appointment.
 */
using Xamarin.Forms;

using Lansavan.Core.ViewModels;

using DTO = Lansavan.Core.Models;

namespace Lansavan.Core.Views
{
	public partial class AgendaDetalheView : ContentPage
	{
		public AgendaDetalheView(DTO.AgendaMobile agenda)
		{
			InitializeComponent();

			BindingContext = new AgendaDetalheViewModel(agenda);
		}
	}
}
