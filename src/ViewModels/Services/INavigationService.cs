/*
 * Page navigation that view models call; AgendaViewModel opens an appointment's detail through it.
 */
using System.Threading.Tasks;

using DTO = Lansavan.Core.Models;

namespace Lansavan.Core.ViewModels.Services
{
	public interface INavigationService
	{
		Task NavigateToDetalheAgenda(DTO.AgendaMobile agenda);
		void NavigateToConfiguracao();
	}
}
