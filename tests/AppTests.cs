/*
 * Drives the whole app from outside. The static constructor sets the data folder and starts the
 * server replacement on a fixed loopback port. Each test restarts the app through the host, sends
 * taps as host input lines, and polls the host log or view models until the expected state
 * appears. Tests run one at a time because they share the host, the App statics and the saved
 * login.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;

using Microsoft.Extensions.Hosting;
using Xamarin.Forms;
using Xunit;

using Lansavan.Core;
using Lansavan.Core.ViewModels;
using Lansavan.Core.Views;
using Lansavan.Host;

using DTO = Lansavan.Core.Models;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lansavan.Tests
{
	/// <summary>
	/// What the app does, from the host's start, with the server replacement on loopback; the saved login lives in a folder of the tests'.
	/// </summary>
	public class AppTests
	{
		static AppTests()
		{
			// On Linux, .NET reads LocalApplicationData from XDG_DATA_HOME, so the database file
			// lands under the temp folder; the static constructor runs before any test.
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "lansavan-tests"));
			// Start rather than Run returns at once, leaving the server up on port 5081 for all
			// tests.
			Server.Program.Build(new[] { "--urls", "http://127.0.0.1:5081" }).Start();
		}

		/// <summary>
		/// Removes the saved login by default so a remembered login can't skip the login page, then
		/// waits for the first page line; Program.Start clears the log, so lines from earlier tests
		/// don't count.
		/// </summary>
		static void Start(bool clearLogin = true)
		{
			if (clearLogin) App.Database.Remover();
			Program.Start("http://127.0.0.1:5081/LansavanMobile");
			Wait(() => Logged("page "));
		}

		static void Wait(Func<bool> done)
		{
			// Polls every 100 ms for at most 100 tries, about ten seconds, then asserts, so a
			// condition that never holds fails instead of hanging.
			for (var i = 0; i < 100 && !done(); i++) Thread.Sleep(100);
			Assert.True(done());
		}

		static bool Logged(string start)
		{
			// Locked because the host's main thread appends while tests read.
			lock (Program.Log) return Program.Log.Any(line => line.StartsWith(start));
		}

		static void Input(params string[] lines)
		{
			foreach (var line in lines) Program.Input(line);
		}

		static void Login(string clinica, string usuario, string senha, bool manter = false)
		{
			// Each line is queued on the host's main thread in order, so the fields are filled
			// before Entrar is tapped.
			Input($"Clinica={clinica}", $"Usuario={usuario}", $"Senha={senha}", $"Manter={manter}", "Entrar");
		}

		static LoginViewModel LoginModel => (LoginViewModel)Application.Current.MainPage.BindingContext;
		static MainView Main => (MainView)Application.Current.MainPage;
		/// <summary>
		/// The page on top of the detail navigation stack, which menu entries replace.
		/// </summary>
		static Page Detail => ((NavigationPage)Main.Detail).CurrentPage;

		/// <summary>
		/// Set when the menu list changes off the host's main thread; MenuFollowsTheUsersProcesses
		/// expects it to stay false.
		/// </summary>
		static bool menuChangedOffMainThread;

		static MasterViewModel LoginToMenu(string usuario, string senha, int itens)
		{
			Start();
			menuChangedOffMainThread = false;
			// Hooked on the main thread before logging in, so the menu list is watched from the
			// moment MainView replaces the login page.
			Device.BeginInvokeOnMainThread(() => Application.Current.PropertyChanged += (sender, e) =>
			{
				if (e.PropertyName == "MainPage" && Application.Current.MainPage is MainView main)
					((MasterViewModel)main.Master.BindingContext).Lista.CollectionChanged += (list, change) => menuChangedOffMainThread |= Device.IsInvokeRequired;
			});
			Login("clinicasol", usuario, senha);
			Wait(() => Logged("page MainView"));
			var menu = (MasterViewModel)Main.Master.BindingContext;
			Wait(() => menu.Lista.Count == itens);
			return menu;
		}

		[Fact]
		public void StartShowsLoginWithVersion()
		{
			Start();
			// Start only waits for the first page line, so the version label must already be on
			// the page when it first shows.
			Assert.True(Logged("page LoginView: v1.13"));
		}

		[Fact]
		public void LoginAcceptedShowsMainAndSavesLogin()
		{
			Start();
			// The spaces around the clinic name must be trimmed, since the saved login holds
			// "clinicasol".
			Login(" clinicasol ", "marta", "sol123");
			Wait(() => Logged("page MainView"));
			Assert.Equal("Marta Ribeiro", App.Sistema.NomeUsuario);
			var salvo = App.Database.Recuperar();
			Assert.Equal(("clinicasol", "marta", false), (salvo.Cliente, salvo.Usuario, salvo.Manter));
		}

		[Theory]
		[InlineData("clinicasol", "", true, "alert Clínica, Login ou Senha Inválidos...")]
		[InlineData("clinicasol", "errada", false, "alert Clínica, Login ou Senha Inválidos.")]
		[InlineData("outra", "sol123", false, "alert Houve um erro na Url. O sistema utilizará a Url padrão.", "alert Clínica, Login ou Senha Inválidos.")]
		public void LoginRefusedAlertsAndStaysOnLogin(string clinica, string senha, bool manterAfter, params string[] alerts)
		{
			Start();
			Login(clinica, "marta", senha, true);
			// IsEnabled true again marks the end of the attempt; an empty password keeps Manter,
			// while the other refusals clear it.
			Wait(() => alerts.All(Logged) && LoginModel.IsEnabled && LoginModel.Manter == manterAfter);
			Assert.Equal("", LoginModel.Senha);
			Assert.Null(App.Database.Recuperar());
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void RememberedLogin(bool manter)
		{
			Start();
			Login("clinicasol", "marta", "sol123", manter);
			Wait(() => Logged("page MainView"));

			// Restarting without clearing the login: with Manter the main page comes by itself,
			// without it the login page is prefilled but has no password.
			Start(clearLogin: false);
			if (manter) Wait(() => Logged("page MainView"));
			else Assert.Equal(("clinicasol", "marta", null), (LoginModel.Clinica, LoginModel.Usuario, LoginModel.Senha));
		}

		[Fact]
		public void LogoutRemovesLoginAndShowsLogin()
		{
			LoginToMenu("marta", "sol123", 2);
			Input("Sair");
			Wait(() => Application.Current.MainPage is LoginView);
			Assert.Null(App.Database.Recuperar());
		}

		[Theory]
		[InlineData("marta", "sol123", "Marta Ribeiro", "Minhas Agendas", "Todas Agendas")]
		[InlineData("paulo", "lua456", "Paulo Nunes", "Minhas Agendas")]
		public void MenuFollowsTheUsersProcesses(string usuario, string senha, string nome, params string[] opcoes)
		{
			var menu = LoginToMenu(usuario, senha, opcoes.Length);
			// Leaves time for late menu changes before checking where they happened.
			Thread.Sleep(500);
			Assert.Equal(nome, menu.Nome);
			Assert.Equal(opcoes, menu.Lista.Select(item => item.Option));
			Assert.False(menuChangedOffMainThread);
		}

		[Fact]
		public void ChoosingAMenuEntryShowsItsPageEachTime()
		{
			LoginToMenu("marta", "sol123", 2);
			Input("ListMenu=1");
			Wait(() => Detail is TodasAgendasView);
			var first = Detail;
			Input("ListMenu=1");
			// Choosing the same entry again must build a new page, not keep the shown one.
			Wait(() => Detail is TodasAgendasView && Detail != first);
		}

		[Fact]
		public void SettingsOpensItsTwoLinks()
		{
			LoginToMenu("marta", "sol123", 2);
			Input("Configuracao");
			Wait(() => Detail is ConfiguracaoView);
			Input("Facebook", "Site");
			// The host logs each link instead of opening it.
			Wait(() => Logged("open https://www.facebook.com/vendorsoft/?fref=ts") && Logged("open http://www.vendor.example/"));
		}

		[Theory]
		[InlineData(0, 2, "")]
		[InlineData(1, 3, "Marta Ribeiro")]
		public void AgendaListOpensItsDetail(int menuItem, int count, string profissional)
		{
			LoginToMenu("marta", "sol123", 2);
			var first = Detail;
			Input($"ListMenu={menuItem}");
			// Comparing with first waits past the page shown before the menu tap.
			Wait(() => Detail != first && Detail.BindingContext is AgendaViewModel model && model.Lista?.Count == count);
			Input("ListAgenda=0");
			Wait(() => Detail is AgendaDetalheView);

			var detalhe = (AgendaDetalheViewModel)Detail.BindingContext;
			Assert.Equal(("Joana Alves", "14/12/2026", "08:30 - 09:00", "Confirmada"), (detalhe.Paciente, detalhe.Data, detalhe.Hora, detalhe.Situacao));
			// Only Todas Agendas rows carry Profissional, which the server fills, so the detail
			// shows it only there.
			Assert.Equal((profissional, profissional != ""), (detalhe.Profissional ?? "", detalhe.ProfissionalVisible));
		}

		[Theory]
		[InlineData("V", "Confirmada", "Green")]
		[InlineData("A", "Agendada", "Blue")]
		[InlineData(null, "Recepcionado", "Gray")]
		public void DetailStatusFollowsSituacao(string situacao, string texto, string cor)
		{
			// Start runs first so Xamarin.Forms has the host's platform services before the view
			// model is built.
			Start();
			var detalhe = new AgendaDetalheViewModel(new DTO.AgendaMobile { Situacao = situacao });
			Assert.Equal((texto, cor), (detalhe.Situacao, detalhe.SituacaoColor));
		}
	}
}
