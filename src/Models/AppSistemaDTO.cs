/*
 * Plain data holder for the server address and session fields; APIRequestFactory reads
 * URLServidor, and agenda requests send the whole object as JSON.
 */
namespace Lansavan.Core.Models
{
	public class AppSistemaDTO
	{
		public string URLServidor { get; set; }
		public string Versao { get; set; }
		public string Cliente { get; set; }
		public string Usuario { get; set; }
		public int TempoLimite { get; set; }
		public int IdUsuario { get; set; }
		public string NomeUsuario { get; set; }
		public string Sistema { get; set; }
		public int IdCliente { get; set; }
	}
}
