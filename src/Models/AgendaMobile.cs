/*
 * One appointment, deserialized from the JSON list an agenda action returns, with two computed
 * members that pick an icon file and a color name from the status code.
 */
using System;

using Xamarin.Forms;

namespace Lansavan.Core.Models
{
	public class AgendaMobile
	{
		public string PacienteNome { get; set; }
		public string Complemento { get; set; }
		public string Convenio { get; set; }
		public string Plano { get; set; }
		public string UnidadeAtendimento { get; set; }
		public string Clinica { get; set; }
		public string ExameConsulta { get; set; }
		public string Situacao { get; set; }
		public DateTime DataHoraInicio { get; set; }
		public string HoraCompleta { get; set; }
		public string Profissional { get; set; }

		// Worked out from Situacao, as AgendaDetalheViewModel reads it: "V" confirmed, "A" scheduled, any other received.
		public ImageSource ImageSource => Situacao == "V" ? "confirmada.png" : (Situacao == "A" ? "agendada.png" : "recepcionado.png");
		/// <summary>
		/// Same three-way choice as ImageSource, so a null Situacao, like any code other than "V"
		/// or "A", gives Gray.
		/// </summary>
		public string SituacaoColor => Situacao == "V" ? "Green" : (Situacao == "A" ? "Blue" : "Gray");
	}
}
