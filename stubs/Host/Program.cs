// Stand-in for the phone platform: it starts the app with no renderer. It gives Xamarin.Forms its platform
// services and one main thread, the device's user name, and the server address from its first argument.
// It prints each page that shows with the text of its labels, each alert (answered at once) and each link it is asked to open.
// Taps come as lines on standard input: "Name=text" types into an Entry, "Name=true" sets a Switch,
// "Name" taps a Button and "Name=2" chooses the third row of a ListView, on the page that shows.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

using Lansavan.Core;
using Lansavan.Core.ViewModels.Component;

namespace Lansavan.Host
{
	public class Program : IPlatformServices, ISystemResourcesProvider, IGetUserNameService
	{
		static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
		static Thread mainThread;

		public static readonly List<string> Log = new List<string>();

		public static void Main(string[] args)
		{
			Start(args[0]);
			string line;
			while ((line = Console.ReadLine()) != null) Input(line);
			mainThread.Join();
		}

		/// <summary>
		/// Starts a new App on the main thread, as the phone does when the app opens.
		/// </summary>
		public static void Start(string url)
		{
			if (mainThread == null)
			{
				Device.PlatformServices = new Program();
				DependencyService.Register<ISystemResourcesProvider, Program>();
				DependencyService.Register<IGetUserNameService, Program>();
				MessagingCenter.Subscribe<Page, AlertArguments>(queue, Page.AlertSignalName, (page, alert) =>
				{
					Print($"alert {alert.Message}");
					alert.SetResult(true);
				});
				Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
				mainThread = new Thread(() => { foreach (var action in queue.GetConsumingEnumerable()) action(); }) { IsBackground = true };
				mainThread.Start();
			}
			lock (Log) Log.Clear();
			Device.BeginInvokeOnMainThread(() =>
			{
				App.Sistema.URLServidor = url;
				var app = new App();
				Show(app.MainPage);
				app.PropertyChanged += (sender, e) => { if (e.PropertyName == "MainPage") Show(app.MainPage); };
				app.DescendantAdded += (sender, e) => Show(e.Element);
			});
		}

		public static void Input(string line)
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				var parts = line.Split(new[] { '=' }, 2);
				var main = Application.Current.MainPage;
				var pages = main is MasterDetailPage masterDetail
					? new[] { masterDetail.Master, ((NavigationPage)masterDetail.Detail).CurrentPage }
					: new[] { main };
				switch (pages.Select(page => page.FindByName<object>(parts[0])).FirstOrDefault(view => view != null))
				{
					case Entry entry: entry.Text = parts[1]; break;
					case Switch toggle: toggle.IsToggled = bool.Parse(parts[1]); break;
					case Button button: button.SendClicked(); break;
					case ListView list: list.SelectedItem = list.ItemsSource.Cast<object>().ElementAt(int.Parse(parts[1])); break;
					default: Print($"no view {parts[0]}"); break;
				}
			});
		}

		static void Show(Element element)
		{
			if (!(element is Page page) || page is NavigationPage) return;
			page.IsPlatformEnabled = true;
			var texts = ((IElementController)page).Descendants().OfType<Label>().Where(label => label.IsVisible).Select(label => label.Text);
			Print($"page {page.GetType().Name}: {string.Join(" | ", texts)}");
		}

		static void Print(string line)
		{
			lock (Log) Log.Add(line);
			Console.WriteLine(line);
		}

		public bool IsInvokeRequired => Thread.CurrentThread != mainThread;
		public void BeginInvokeOnMainThread(Action action) => queue.Add(action);
		public void OpenUriAction(Uri uri) => Print($"open {uri}");
		public string RuntimePlatform => "Host";
		public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
		public IResourceDictionary GetSystemResources() => new ResourceDictionary();
		public string GetUserName() => Environment.UserName;

		public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;
		public Ticker CreateTicker() => throw new NotSupportedException();
		public string GetHash(string input) => throw new NotSupportedException();
		public string GetMD5Hash(string input) => throw new NotSupportedException();
		public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
		public Color GetNamedColor(string name) => Color.Default;
		public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
		public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
		public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
		public void QuitApplication() => Environment.Exit(0);
		public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();
	}
}
