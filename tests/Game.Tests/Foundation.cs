using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	// Gives each test a fresh engine world and data folder.
	public abstract class EngineTest : IDisposable
	{
		protected EngineTest()
		{
			NewDataDir();
			EngineHost.Reset();
			EngineHost.Errors.Clear();
		}

		public virtual void Dispose()
		{
			EngineHost.Reset();
		}

		// The game's data folder (a device's own): a new empty one.
		protected static void NewDataDir()
		{
			Environment.SetEnvironmentVariable("GAME_DATA_DIR",
				Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
		}
	}

	// Starts the game as the Player does: the server stand-in, the scene table, SceneBoot, frames.
	public abstract class GameTest : EngineTest
	{
		protected ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
		protected NetworkManager nm { get { return SingleObject<NetworkManager>.instance; } }
		protected SceneManager sm { get { return SingleObject<SceneManager>.instance; } }
		protected UIManager um { get { return SingleObject<UIManager>.instance; } }

		protected GameTest()
		{
			PlayerHost.Boot();
		}

		public override void Dispose()
		{
			PlayerHost.Shutdown();
			Environment.SetEnvironmentVariable("GAME_SERVER_DATA", null);
			base.Dispose();
		}

		// Boots again on a copy of the server's data that edit changes (it gets the copy's folder).
		protected void BootWithData(Action<string> edit)
		{
			PlayerHost.Shutdown();
			string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"), "data");
			foreach (string file in Directory.GetFiles(GameServer.DataDir, "*", SearchOption.AllDirectories))
			{
				string to = Path.Combine(dir, Path.GetRelativePath(GameServer.DataDir, file));
				Directory.CreateDirectory(Path.GetDirectoryName(to));
				File.Copy(file, to);
			}
			edit(dir);
			Environment.SetEnvironmentVariable("GAME_SERVER_DATA", dir);
			PlayerHost.Boot();
		}

		// Boots again on a copy of the server's data whose account the edit changes.
		protected void BootWithAccount(Action<Newtonsoft.Json.Linq.JObject> edit)
		{
			BootWithData(dir => EditJson(dir, "account.json", edit));
		}

		// Changes a JSON file of a data copy (its path in the copy's folder).
		protected static void EditJson(string dir, string path, Action<Newtonsoft.Json.Linq.JObject> edit)
		{
			Newtonsoft.Json.Linq.JObject data = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(Path.Combine(dir, path)));
			edit(data);
			File.WriteAllText(Path.Combine(dir, path), data.ToString());
		}

		// The server stand-in's account as its log-in answer hands it out.
		protected static Newtonsoft.Json.Linq.JObject Account()
		{
			return GameApi.Call("Login", new Newtonsoft.Json.Linq.JObject());
		}

		// The scene of that page manager is up and no load is under way.
		protected bool Shown<T>() where T : Component
		{
			return EngineHost.FindActive<T>() != null && !sm.isTransiting;
		}

		// Runs frames until the scene's page manager is ready in the given mode.
		protected T Open<T>(TransitMode mode, int max = 300) where T : ManagerPageBase
		{
			Assert.True(RunUntil(() =>
			{
				T m = EngineHost.FindActive<T>();
				return m != null && m.isReady && m.transitMode == mode && !sm.isTransiting;
			}, max), typeof(T).Name + " never reached " + mode + "; now " + sm.nowScene.scene + " " + (TransitMode)sm.nowScene.to);
			EngineHost.Frames(5);
			return EngineHost.FindActive<T>();
		}

		// Loads the scene at that page, as a menu's button does, and waits for it.
		protected T Open<T>(SceneList scene, TransitMode mode) where T : ManagerPageBase
		{
			sm.LoadScene(scene, mode);
			return Open<T>(mode);
		}

		// Runs frames until the condition holds (at most max frames); false if it never did.
		protected bool RunUntil(Func<bool> condition, int max = 900)
		{
			for (int i = 0; i < max; i++)
			{
				if (condition())
				{
					return true;
				}
				EngineHost.Frame();
			}
			return condition();
		}

		// The boot passes through the title: waits for it and taps it.
		protected void PassTitle()
		{
			Open<TitlePageManager>(TransitMode.Title_Title, 900);
			Click("TitlePageManager.OnClickTitle");
		}

		protected void BootToHome()
		{
			PassTitle();
			Assert.True(RunUntil(() => EngineHost.FindActive<HomeManager>() != null), "the home screen never opened");
			EngineHost.Frames(60);
		}

		// The home's present box button, and the box once its list shows.
		protected PresentBoxPageManager OpenPresentBox()
		{
			Click("HomeManager.OnClickPresentBox");
			Assert.True(RunUntil(() => EngineHost.FindActive<PresentBoxPageManager>() != null && EngineHost.FindActive<PresentBoxPageManager>().isReady && !sm.isTransiting, 300));
			EngineHost.Frames(5);
			return EngineHost.FindActive<PresentBoxPageManager>();
		}

		// What a button wired to Type.Method does.
		protected void Click(string target, string arg = null)
		{
			PlayerHost.Click(target, arg);
			EngineHost.Frame();
		}

		protected string Screen()
		{
			return EngineHost.Dump();
		}

		protected void AssertNoErrors()
		{
			Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors.Take(3).Select(e => e.ToString())));
		}
	}
}
