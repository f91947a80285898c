/*
 * Backs a login screen. Bound properties hold the clinic, user, password and keep-logged-in flag,
 * and LoginCommand runs Login, which checks the three text fields, puts the UI into a loading
 * state and starts LogarUsuario on a background task. LogarUsuario asks the server for a server
 * URL, posts the credentials, and on success copies session data into the shared App.Sistema,
 * saves the login through App.Database, records an analytics event and replaces the main page. The
 * constructor reads previously saved data and starts a login at once when its Manter flag is set.
 * UI updates from the background task are posted through Device.BeginInvokeOnMainThread.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;

using Lansavan.Core.Data;
using Lansavan.Core.Http;
using Lansavan.Core.Models;
using Lansavan.Core.ViewModels.Component;
using Lansavan.Core.ViewModels.Services;
using Lansavan.Core.Views;

using Microsoft.Azure.Mobile.Analytics;

using Newtonsoft.Json;

using Plugin.DeviceInfo;

using Xamarin.Forms;

namespace Lansavan.Core.ViewModels
{
    public class LoginViewModel : ViewModelBase
    {
        /// <summary>
        /// Each setter stores the value and then calls Notify with the property's own name, so
        /// bound controls refresh; the string must match the property name exactly.
        /// </summary>
        private string _clinica;
        public string Clinica
        {
            get
            {
                return _clinica;
            }
            set
            {
                _clinica = value;
                this.Notify("Clinica");
            }
        }

        private string _versao;
        public string Versao
        {
            get
            {
                return _versao;
            }
            set
            {
                _versao = value;
                this.Notify("Versao");
            }
        }

        private string _usuario;
        public string Usuario
        {
            get
            {
                return _usuario;
            }
            set
            {
                _usuario = value;
                this.Notify("Usuario");
            }
        }

        private bool _manter;
        public bool Manter
        {
            get
            {
                return _manter;
            }
            set
            {
                _manter = value;
                this.Notify("Manter");
            }
        }

        private string _senha;
        public string Senha
        {
            get
            {
                return _senha;
            }
            set
            {
                _senha = value;
                this.Notify("Senha");
            }
        }

        private bool _isLoading;
        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                _isLoading = value;
                this.Notify("IsLoading");
            }
        }

        /// <summary>
        /// Login sets this false so a second request cannot be started while one is running; only
        /// the failure paths set it back to true.
        /// </summary>
        private bool _isEnabled;
        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                _isEnabled = value;
                this.Notify("IsEnabled");
            }
        }

        public ICommand LoginCommand { get; set; }

        /// <summary>
        /// Resolved once in the constructor and used for every message shown to the user.
        /// </summary>
        public readonly IMessageService MessageService;

        public LoginViewModel()
        {
            // The command and MessageService are set before the saved data is read, because the
            // constructor may end by calling Login.
            this.LoginCommand = new Command(this.Login);
            this.MessageService = DependencyService.Get<IMessageService>();

            this.IsLoading = false;
            this.IsEnabled = true;

            App.Sistema.Versao = "1.0";
            this.Versao = "v1.13";

            //Recuperando Informações do usuario
            var dados = App.Database.Recuperar();

            // Nothing saved yet, so the fields stay empty and no automatic login happens.
            if (dados == null)
            {
                return;
            }

            //Preenchendo os controles     
            this.Clinica = dados.Cliente;
            this.Usuario = dados.Usuario;
            if (dados.Manter)
            {
                // Senha and Manter are filled only when all three saved values are present;
                // otherwise the Login call below finds Senha empty and shows the
                // invalid-credentials message without sending a request.
                if (!string.IsNullOrEmpty(dados.Cliente) && !string.IsNullOrEmpty(dados.Usuario) && !string.IsNullOrEmpty(dados.Senha))
                {
                    this.Senha = dados.Senha;
                    this.Manter = dados.Manter;
                }
                Login();
            }
        }

        /// <summary>
        /// Efetua o login
        /// </summary>
        private void Login()
        {
            // Whitespace-only values pass this check; they are trimmed later in LogarUsuario.
            if (string.IsNullOrEmpty(this.Clinica) || string.IsNullOrEmpty(this.Usuario) || string.IsNullOrEmpty(this.Senha))
            {
                this.MessageService.ShowAsync("Clínica, Login ou Senha Inválidos...");
                return;
            }

            IsLoading = true;
            IsEnabled = false;
            // Login returns without waiting for the request; LogarUsuario resets the loading state
            // itself.
            new Task(LogarUsuario).Start();
        }

        private async void LogarUsuario()
        {
            // Holds the label of the current step so the catch block can name where the failure
            // happened.
            var passo = string.Empty;
            try
            {
                passo = "Montando Login";
                AppLoginDTO login = new AppLoginDTO
                {
                    Cliente = this.Clinica.Trim(),
                    Usuario = this.Usuario.Trim(),
                    Senha = this.Senha.Trim(),
                    Plantaform = CrossDeviceInfo.Current.Platform.ToString(),
                    Device = CrossDeviceInfo.Current.Model,
                    UserDeviceName = DependencyService.Get<IGetUserNameService>().GetUserName(),
                    Manter = this.Manter
                };

                //Informacoes do sistema
                App.Sistema.Cliente = login.Cliente;
                App.Sistema.Usuario = login.Usuario;

                //Recupera a Url do Servidor
                passo = "Consultando Informações do Dispositivo";
                // App.Sistema itself is the request body, so it already carries the Cliente and
                // Usuario assigned just above.
                var resultUrlServidor = await APIRequestFactory.ApiRequest(App.Sistema, "Configuracao", "GetUrl", APIRequestFactory.HttpMethod.POST, JsonConvert.SerializeObject(App.Sistema));

                //Enviando erro de Requisicao
                if (resultUrlServidor.HasError)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await this.MessageService.ShowAsync("Houve um erro na Url. O sistema utilizará a Url padrão.");
                    });
                }
                else
                {
                    // The response body is a JSON string. On error, URLServidor keeps its previous
                    // value and the flow continues after the warning.
                    App.Sistema.URLServidor = JsonConvert.DeserializeObject<string>(resultUrlServidor.Result);
                }

                //Efetua a Requisição               
                passo = "Validando Usuário";
                // App.Sistema is passed again, now possibly carrying the URLServidor set above, so
                // the URL lookup has to come first.
                var result = await APIRequestFactory.ApiRequest(App.Sistema, "login", "LoginApp", APIRequestFactory.HttpMethod.POST, JsonConvert.SerializeObject(login));

                //Enviando erro de Requisicao
                if (result.HasError)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await this.MessageService.ShowAsync("Clínica, Login ou Senha Inválidos.");
                    });

                    // A rejected login clears the password and the Manter flag, so the next start
                    // will not retry automatically.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        IsLoading = false;
                        IsEnabled = true;
                        this.Manter = false;
                        this.Senha = string.Empty;
                    });

                    return;//Finaliza Execução
                }

                //Recuperando Objeto de Sessao
                var sessao = JsonConvert.DeserializeObject<AppSessaoDTO>(result.Result);

                // A version mismatch only shows a warning; the login still goes on.
                if (App.Sistema.Versao != sessao.Versao)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await this.MessageService.ShowAsync("A versão instalada está desatualizada. Favor entre em contato com a equipe de suporte");
                    });
                }

                //Salvando dados do Sistema
                App.Sistema.TempoLimite = sessao.TempoLimite;
                App.Sistema.IdUsuario = sessao.IdUsuario;
                App.Sistema.NomeUsuario = sessao.NomeUsuario;
                App.Sistema.Sistema = sessao.Sistema;
                App.Sistema.IdCliente = sessao.IdCliente;

                // Salvando login
                App.Database.Salvar(login);

                //Analytics
                var dicionario = new Dictionary<string, string>();
                // Values are upper-cased; for example, Cliente "abc" and Usuario "joao" give "ABC"
                // and "ABC/JOAO".
                dicionario.Add("Cliente", App.Sistema.Cliente.ToUpper());
                dicionario.Add("Usuario", $"{App.Sistema.Cliente}/{App.Sistema.Usuario}".ToUpper());
                Analytics.TrackEvent("Login", dicionario);

                //Desativando leitura de login do usuario
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.IsLoading = false;
                });

                // Replacing MainPage leaves the login screen, so IsEnabled is not restored on this
                // path.
                Device.BeginInvokeOnMainThread(() =>
                {
                    //Alterando a tela principal para MainView
                    Application.Current.MainPage = new MainView();
                });
            }
            catch (Exception ex)
            {
                // Any exception from the steps above ends here, and the message includes the step
                // label; for example, a failure while posting the credentials reports "Validando
                // Usuário".
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await this.MessageService.ShowAsync($"Houve um erro ao conectar ao servidor. {passo}. {ex.Message}.");
                    this.IsLoading = false;
                    this.IsEnabled = true;
                });
            }
        }
    }
}
