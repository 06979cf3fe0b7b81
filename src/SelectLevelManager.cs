/*
 * Page manager for level selection. Awake queues six subject-specific sprites for loading. Init
 * assigns them to m_images and starts preloading the view and UI controllers. When loading ends,
 * it reports the scene and plays a voice line.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectLevelManager : GamePageManager
{
	public static SelectLevelManager Instance;
	public SelectLevelViewController viewController;
    public SelectLevelUIController uiController;

	public Image[] m_images;

	void Awake()
	{
		Instance = this;

		// Sprites are queued in Awake so they are loaded before Init reads them from loadedSprite.
		LoadResources();
	}

	void LoadResources()
	{
		string subStr = GameState.Instance.GetSubjectStr();
		for (int i = 0; i < 6; i++)
		{
			// The path is built from the same pieces as in Init, so the key read there matches the
			// file queued here.
			string imgpath = StringKit.CombineString(new string[]{ "SelectLevel/", subStr, "/", (i + 1).ToString(), ".png" });
			AppendLoadSprite(imgpath);
		}
	}

	protected override void Init()
	{
		string subStr = GameState.Instance.GetSubjectStr();
		// m_images needs at least six entries, and the subject must not change between Awake and
		// Init, or the lookup keys differ.
		for(int i = 0; i < 6; i++)
		{
			string imgpath = StringKit.CombineString(new string[]{"SelectLevel/", subStr, "/", (i + 1).ToString(), ".png"});
			m_images[i].sprite = loadedSprite[imgpath];
		}

		viewController.OnPreloaded += delegate
		{
			viewController.Init();
		};
		viewController.StartPreLoad();

        // Subscribed before StartPreLoad so the handler is in place when preloading completes.
        uiController.OnPreloaded += delegate
        {
            uiController.Init();
        };
        uiController.StartPreLoad();
	}

	protected override void OnLoadingRemoved()
	{
		ModuleManager.Instance.EnterModule(GameConfig.GASceneName(GameConfig.SceneName.SelectLevel));
        GameAudio.Instance.PlayVO(1);
    }
}
