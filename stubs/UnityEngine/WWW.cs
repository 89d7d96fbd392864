/*
 * Stand-in for the engine's WWW: a real HTTP GET whose text is the body on success and empty on
 * failure. The environment variable WWW_HOST (host[:port]) sends every request to that host over
 * plain HTTP instead, so a test or a try can serve the file on this machine.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<string> request;

		public WWW(string url)
		{
			string host = Environment.GetEnvironmentVariable("WWW_HOST");
			if(!string.IsNullOrEmpty(host)) url = new UriBuilder(url) { Scheme = "http", Host = host.Split(':')[0], Port = host.Contains(':') ? int.Parse(host.Split(':')[1]) : 80 }.Uri.ToString();
			request = Get(url);
		}

		static async Task<string> Get(string url)
		{
			try
			{
				using HttpResponseMessage response = await client.GetAsync(url);
				return response.IsSuccessStatusCode ? await response.Content.ReadAsStringAsync() : "";
			}
			catch(Exception) { return ""; }
		}

		internal bool isDone { get { return request.IsCompleted; } }
		public string text { get { return request.Result; } }
	}
}
