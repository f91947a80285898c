/*
 * Plain data holder for a session's version, time limit, user, system and client.
 */
namespace Lansavan.Core.Models
{
	public class AppSessaoDTO
	{
		public string Versao { get; set; }
		public int TempoLimite { get; set; }
		public int IdUsuario { get; set; }
		public string NomeUsuario { get; set; }
		public string Sistema { get; set; }
		public int IdCliente { get; set; }
	}
}
