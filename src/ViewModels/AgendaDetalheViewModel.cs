/*
 * Turns one agenda record into display strings for a detail page. The constructor copies each
 * field once into properties that raise change notifications, formats the start date and maps the
 * status code to a readable label.
 */
using Xamarin.Forms;

using Lansavan.Core.ViewModels.Services;
using DTO = Lansavan.Core.Models;

namespace Lansavan.Core.ViewModels
{
	public class AgendaDetalheViewModel : ViewModelBase
	{
		string _data;
		string _paciente;
		string _hora;
		string _complemento;
		string _exame;
		string _exameText;
		string _convenio;
		string _plano;
		string _clinica;
		string _situacao;
		string _unidadeAtendimento;
		string _situacaoColor;
		string _profissional;
		bool _profissionalVisible;

		ImageSource _imagemSituacao;

		public IMessageService MessageService;
		public INavigationService NavigationService;

		/// <summary>
		/// Each setter notifies with a literal name even when the value is unchanged; the string
		/// must match the property name or bindings will not refresh.
		/// </summary>
		public string Data { get { return _data; } set { _data = value; Notify("Data"); } }
		public string Paciente { get { return _paciente; } set { _paciente = value; Notify("Paciente"); } }
		public string Hora { get { return _hora; } set { _hora = value; Notify("Hora"); } }
		public string Complemento { get { return _complemento; } set { _complemento = value; Notify("Complemento"); } }
		public string Exame { get { return _exame; } set { _exame = value; Notify("Exame"); } }
		public string ExameText { get { return _exameText; } set { _exameText = value; Notify("ExameText"); } }
		public string Convenio { get { return _convenio; } set { _convenio = value; Notify("Convenio"); } }
		public string Plano { get { return _plano; } set { _plano = value; Notify("Plano"); } }
		public string Clinica { get { return _clinica; } set { _clinica = value; Notify("Clinica"); } }
		public string Situacao { get { return _situacao; } set { _situacao = value; Notify("Situacao"); } }
		public string UnidadeAtendimento { get { return _unidadeAtendimento; } set { _unidadeAtendimento = value; Notify("UnidadeAtendimento"); } }
		public string SituacaoColor { get { return _situacaoColor; } set { _situacaoColor = value; Notify("SituacaoColor"); } }
		public string Profissional { get { return _profissional; } set { _profissional = value; Notify("Profissional"); } }
		public bool ProfissionalVisible { get { return _profissionalVisible; } set { _profissionalVisible = value; Notify("ProfissionalVisible"); } }

		public ImageSource SituacaoImagem { get { return _imagemSituacao; } set { _imagemSituacao = value; Notify("SituacaoImagem"); } }

		public AgendaDetalheViewModel(DTO.AgendaMobile agenda)
		{
			// GlobalInstance returns the shared service registered in App, not a new object per
			// view model.
			MessageService = DependencyService.Get<IMessageService>(DependencyFetchTarget.GlobalInstance);
			NavigationService = DependencyService.Get<INavigationService>(DependencyFetchTarget.GlobalInstance);

			// A fixed caption, not taken from the record.
			ExameText = "Procedimento:";
			Paciente = agenda.PacienteNome;
			Complemento = agenda.Complemento;
			Convenio = agenda.Convenio;
			UnidadeAtendimento = agenda.UnidadeAtendimento;
			Plano = agenda.Plano;
			Hora = agenda.HoraCompleta;
			// Keeps only the date part, as two-digit day and month with a four-digit year
			// separated by slashes; the time is shown through Hora instead.
			Data = agenda.DataHoraInicio.Date.ToString("dd/MM/yyyy");
			// "V" maps to Confirmada and "A" to Agendada; any other value, including null or a
			// lowercase code, falls through to Recepcionado.
			Situacao = agenda.Situacao == "V" ? "Confirmada" : (agenda.Situacao == "A" ? "Agendada" : "Recepcionado");
			SituacaoImagem = agenda.ImageSource;
			Clinica = agenda.Clinica;
			Exame = agenda.ExameConsulta;			
			SituacaoColor = agenda.SituacaoColor;
			Profissional = agenda.Profissional;
			// The professional row is hidden whenever the name is null or empty, matching the
			// Profissional value set just above.
			ProfissionalVisible = !string.IsNullOrEmpty(agenda.Profissional);
		}
	}
}
