namespace Lansavan.Core.ViewModels.Component
{
	/// <summary>
	/// The device's user name; each platform registers its own in the DependencyService.
	/// </summary>
	public interface IGetUserNameService
	{
		string GetUserName();
	}
}
