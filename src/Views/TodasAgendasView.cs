namespace Lansavan.Core.Views
{
	/// <summary>
	/// Todas Agendas: all the clinic's appointments, on the same layout as Minhas Agendas.
	/// </summary>
	public class TodasAgendasView : AgendaView
	{
		public TodasAgendasView() : base("GetTodasAgendas") { }
	}
}
