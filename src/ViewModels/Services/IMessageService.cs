/*
 * Shows a text message to the user; AgendaViewModel uses it for errors.
 */
using System.Threading.Tasks;

namespace Lansavan.Core.ViewModels.Services
{
	public interface IMessageService
	{
		Task ShowAsync(string message);
	}
}
