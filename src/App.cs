/*
 * Sets up the app: a shared settings object holding the server address, a lazily created database,
 * analytics and crash reporting, the message and navigation services that view models fetch, and
 * the login page as the first screen.
 */
using Microsoft.Azure.Mobile;
using Microsoft.Azure.Mobile.Analytics;
using Microsoft.Azure.Mobile.Crashes;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Lansavan.Core.Data;
using Lansavan.Core.Models;
using Lansavan.Core.Views;
using Lansavan.Core.Views.Services;

using ViewModelsServices = Lansavan.Core.ViewModels.Services;

namespace Lansavan.Core
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public class App : Application
	{
		public static AppSistemaDTO Sistema { get; } = new AppSistemaDTO()
		{
			URLServidor = "https://app.vendor.example/LansavanMobile",
		};

		static LansavanDatabase database;

		public static LansavanDatabase Database
		{
			get
			{
				// Built on first access and reused afterwards, so Logout clears this same
				// instance.
				return database ?? (database = new LansavanDatabase());
			}
		}

		public App()
		{
			MobileCenter.Start(typeof(Analytics), typeof(Crashes));

			// These must be registered before any view model is built, because view model
			// constructors fetch them with GlobalInstance and share one instance of each.
			DependencyService.Register<ViewModelsServices.IMessageService, MessageService>();
			DependencyService.Register<ViewModelsServices.INavigationService, NavigationService>();

			MainPage = new LoginView();
		}

		protected override void OnStart()
		{
		}

		protected override void OnSleep()
		{
		}

		protected override void OnResume()
		{
		}
	}
}
