// Shared set-up of the tests: a fresh data folder, the example's scene and typed lines, the console
// output, and a local web proxy standing for the network (it serves the custom ad, refuses the rest).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Prime31;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Game : IDisposable
{
	public const string AdText = "1|Chase Day|Double coins all day|http://ads.example/chase";
	static readonly TcpListener proxy;
	protected readonly StringWriter log = new StringWriter();
	readonly TextWriter console = Console.Out;
	protected readonly string data = Path.Combine(Path.GetTempPath(), "cityrunner-tests", Guid.NewGuid().ToString("N"));

	static Game()
	{
		proxy = StartProxy();
	}

	protected Game()
	{
		Environment.SetEnvironmentVariable("CITYRUNNER_DATA", data);
		Environment.SetEnvironmentVariable("CITYRUNNER_FACEBOOK", null);
		Console.SetOut(log);
		Time.timeScale = 1;
		UnityEngine.Random.seed = 7;
		GBL.IS_RESTARTED = false;
		GBL.IS_GAMEOVER_FACEBOOK = false;
		GBL.IS_SHOW_ADD = false;
		Host.quitRequested = false;
		Launch();
	}

	/// <summary>Starts the example again, as a new launch does: the scene and one frame.</summary>
	protected void Launch()
	{
		Host.LoadScene(Scene.Build);
		Host.Frame(1f / Application.targetFrameRate);
	}

	protected void Do(params string[] lines)
	{
		foreach (string line in lines) Program.Do(line);
	}

	protected T Find<T>(string path) where T : class
	{
		return Scene.Find(path).GetComponent<T>();
	}

	protected string Text(string path)
	{
		return Find<UILabel>(path).text;
	}

	protected bool Shown(string path)
	{
		return Scene.Find(path).activeInHierarchy;
	}

	protected NewPlayerTest Runner { get { return Scene.gm.playerScript; } }

	protected CityRunnerDataTemplate Saved { get { return new JsonFxCityRunner().ReadJsonData(); } }

	/// <summary>Changes the saved game data of a player past the tutorial; the next Launch() reads it.</summary>
	protected static void Save(Action<CityRunnerDataTemplate> change)
	{
		JsonFxCityRunner json = new JsonFxCityRunner();
		CityRunnerDataTemplate t = json.ReadJsonData();
		t.IsTutorialOn = false;
		change(t);
		json.WriteJsonData(t);
	}

	/// <summary>Writes the Facebook stand-in's account file and points the setting at it.</summary>
	protected void SignIn(string json)
	{
		string file = Path.Combine(data, "facebook.json");
		Directory.CreateDirectory(data);
		File.WriteAllText(file, json);
		Environment.SetEnvironmentVariable("CITYRUNNER_FACEBOOK", file);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Time.timeScale = 1;
		if (Directory.Exists(data)) Directory.Delete(data, true);
	}

	static TcpListener StartProxy()
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		string address = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
		Environment.SetEnvironmentVariable("http_proxy", address);
		Environment.SetEnvironmentVariable("https_proxy", address);
		Environment.SetEnvironmentVariable("no_proxy", "");
		new Thread(() =>
		{
			while (true)
			{
				using (TcpClient client = listener.AcceptTcpClient())
				using (NetworkStream stream = client.GetStream())
				{
					StreamReader reader = new StreamReader(stream);
					string request = reader.ReadLine() ?? "";
					while (!string.IsNullOrEmpty(reader.ReadLine())) { }
					bool ad = request.StartsWith("GET http://publisher.example/");
					string body = ad ? AdText : "refused";
					byte[] answer = Encoding.UTF8.GetBytes((ad ? "HTTP/1.1 200 OK" : "HTTP/1.1 502 Bad Gateway") + "\r\nContent-Length: " + Encoding.UTF8.GetByteCount(body) + "\r\nConnection: close\r\n\r\n" + body);
					stream.Write(answer, 0, answer.Length);
				}
			}
		}) { IsBackground = true }.Start();
		return listener;
	}
}
