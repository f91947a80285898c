// Replacement for the app's server: serves the app's calls under /LansavanMobile from data.json.
using System.Text.Json.Nodes;

namespace Lansavan.Server
{
	public class Program
	{
		public static void Main(string[] args) => Build(args).Run();

		public static WebApplication Build(string[] args)
		{
			var app = WebApplication.Create(args);
			var dados = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")));

			JsonNode Clinica(JsonNode sistema) => dados["Clinicas"].AsArray().FirstOrDefault(c => (string)c["Cliente"] == (string)sistema["Cliente"]);
			JsonNode Usuario(JsonNode sistema) => Clinica(sistema)?["Usuarios"].AsArray().FirstOrDefault(u => (string)u["Usuario"] == (string)sistema["Usuario"]);
			IEnumerable<JsonNode> Agendas(JsonNode sistema) => Clinica(sistema)?["Agendas"].AsArray() ?? new JsonArray();
			string Nome(JsonNode sistema, JsonNode agenda) => (string)Clinica(sistema)["Usuarios"].AsArray().First(u => (int)u["IdUsuario"] == (int)agenda["IdUsuario"])["NomeUsuario"];

			var api = app.MapGroup("/LansavanMobile/api");

			api.MapPost("Configuracao/GetUrl", (HttpRequest request, JsonNode sistema) => Clinica(sistema) == null
				? Results.NotFound("Clínica não encontrada.")
				: Results.Json($"{request.Scheme}://{request.Host}/LansavanMobile"));

			api.MapPost("login/LoginApp", (JsonNode login) =>
			{
				var usuario = Usuario(login);
				if (usuario == null || (string)usuario["Senha"] != (string)login["Senha"]) return Results.BadRequest("Login inválido.");
				return Results.Json(new
				{
					Versao = (string)dados["Versao"],
					TempoLimite = (int)dados["TempoLimite"],
					IdUsuario = (int)usuario["IdUsuario"],
					NomeUsuario = (string)usuario["NomeUsuario"],
					Sistema = (string)dados["Sistema"],
					IdCliente = (int)Clinica(login)["IdCliente"],
				});
			});

			api.MapPost("Configuracao/GetProcessoMobile", (JsonNode sistema) => Results.Json(Usuario(sistema)?["Processos"] ?? new JsonArray()));

			api.MapPost("Agenda/GetMinhasAgendas", (JsonNode sistema) =>
				Agendas(sistema).Where(a => (int)a["IdUsuario"] == (int)sistema["IdUsuario"]));

			api.MapPost("Agenda/GetTodasAgendas", (JsonNode sistema) => Agendas(sistema).Select(a =>
			{
				var agenda = a.DeepClone();
				agenda["Profissional"] = Nome(sistema, a);
				return agenda;
			}));

			return app;
		}
	}
}
