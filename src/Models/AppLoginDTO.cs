namespace Lansavan.Core.Models
{
	/// <summary>
	/// Sent to the server to log in, and kept in the local database as the saved login.
	/// </summary>
	public class AppLoginDTO
	{
		public string Cliente { get; set; }
		public string Usuario { get; set; }
		public string Senha { get; set; }
		public string Plantaform { get; set; }
		public string Device { get; set; }
		public string UserDeviceName { get; set; }
		public bool Manter { get; set; }
	}
}
