/*
 * Posts JSON to the app's server and wraps the reply. The URL is built from the system's server
 * address, and the request goes through one HttpClient shared by every call. A success status puts
 * the body in Result; any other status sets HasError and puts the body in ErrorMessage.
 */
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

using Lansavan.Core.Models;

namespace Lansavan.Core.Http
{
	public class APIResponse
	{
		public bool HasError { get; set; }
		public string Result { get; set; }
		public string ErrorMessage { get; set; }
	}

	public static class APIRequestFactory
	{
		/// <summary>
		/// Only POST exists; ToString turns the member name into the HTTP verb.
		/// </summary>
		public enum HttpMethod { POST }

		static readonly HttpClient client = new HttpClient();

		/// <summary>
		/// Sends the JSON to {URLServidor}/api/{controller}/{action}; a connection failure throws.
		/// </summary>
		public static async Task<APIResponse> ApiRequest(AppSistemaDTO sistema, string controller, string action, HttpMethod method, string json)
		{
			var request = new HttpRequestMessage(new System.Net.Http.HttpMethod(method.ToString()), $"{sistema.URLServidor}/api/{controller}/{action}")
			{
				Content = new StringContent(json, Encoding.UTF8, "application/json")
			};
			var response = await client.SendAsync(request);
			var body = await response.Content.ReadAsStringAsync();

			return response.IsSuccessStatusCode
				? new APIResponse { Result = body }
				: new APIResponse { HasError = true, ErrorMessage = body };
		}
	}
}
