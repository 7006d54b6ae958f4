// Registers the builder of each scene, as the editor's scene files would hold them, after making fresh prefabs.
using UnityEngine;
using UnityHost;

namespace Example
{
	public static class Scenes
	{
		public const string Logo = "logo";

		public static void Register()
		{
			using (Engine.BuildPrefabs())
			{
				Maps.Build();
				Dialogs.Build();
				MapScene.BuildPrefabs();
			}
			Engine.RegisterScene(Logo, BuildLogo);
			Engine.RegisterScene(Constants.MapSelectName, MapScene.Build);
			Engine.RegisterScene(Constants.GameSceneName, GameScene.Build);
		}

		// The logo, and the singletons that keep themselves for the whole run.
		static void BuildLogo()
		{
			new GameObject("Main Camera").AddComponent<Camera>().tag = "MainCamera";
			new GameObject("logo").AddComponent<LogoShowScript>();
			new GameObject("MusicPlayer").AddComponent<MusicPlayer>().musicClip = Ui.Clip("music");
			new GameObject("SoundSystem").AddComponent<SoundSystem>().ClickSoundSource = Ui.Clip("click");
			new GameObject("Purchaser").AddComponent<Purchaser>();
			new GameObject("ScreenMaterialUpdate").AddComponent<ScreenMaterialUpdate>();
		}
	}
}
