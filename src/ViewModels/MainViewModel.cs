/*
 * An empty view model used as the main page's binding context.
 */
namespace Lansavan.Core.ViewModels
{
	public class MainViewModel : ViewModelBase
	{
		public MainViewModel() { }
	}
}
