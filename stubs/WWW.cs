// Stands in for Unity's WWW and WWWForm: real HTTP through System.Net.Http, started at construction.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		public List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}
		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString(CultureInfo.InvariantCulture));
		}
	}

	public class WWW
	{
		static HttpClient client = new HttpClient();
		Task task;
		public string error;
		public string text = "";
		public bool isDone { get { return task.IsCompleted; } }
		public WWW(string url) : this(url, null)
		{
		}
		public WWW(string url, WWWForm form)
		{
			task = Task.Run(() => Load(url, form));
		}
		async Task Load(string url, WWWForm form)
		{
			try
			{
				HttpResponseMessage response = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
				text = await response.Content.ReadAsStringAsync();
				if (!response.IsSuccessStatusCode)
				{
					error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}
		/// <summary>
		/// Blocks the caller until the request has finished; Unity's WWW has no such method, and
		/// code there yields on the object or polls isDone instead.
		/// </summary>
		public void Wait() { task.Wait(); }
	}
}
