using UnityEngine;

/// <summary>
/// Opens and closes the screens and dialogs of the scene by their object's name. A screen is set
/// active before WillActivate, since WillActivate reads the texts of its children.
/// </summary>
public class ScreenManager : MonoBehaviour {

	public BaseScreen[] screens;

	private static ScreenManager screenManager;

	public static ScreenManager SharedInstance()
	{
		return screenManager;
	}

	private void Awake()
	{
		if (screenManager == null)
		{
			screenManager = this;
			DontDestroyOnLoad(gameObject);
		}
		else if (screenManager != this)
		{
			Destroy(gameObject);
			return;
		}
	}

	/// <summary>
	/// Every screen is initialised while the scene still shows it, then only Home stays.
	/// </summary>
	private void Start()
	{
		foreach (BaseScreen screen in screens)
		{
			screen.Init();
			screen.gameObject.SetActive(false);
		}
		Open(ScreenByName("Home").gameObject);
	}

	public static BaseScreen ScreenByName(string name)
	{
		foreach (BaseScreen screen in screenManager.screens)
		{
			if (screen.gameObject.name == name)
			{
				return screen;
			}
		}
		return null;
	}

	public static void Switch(GameObject from, GameObject to)
	{
		from.GetComponent<BaseScreen>().DeActivate();
		Open(to);
	}

	public static void Show(string name)
	{
		Open(ScreenByName(name).gameObject);
	}

	public static GameObject ShowDialog(string name)
	{
		GameObject dialog = ScreenByName(name).gameObject;
		Open(dialog);
		return dialog;
	}

	public static void Hide(GameObject screen)
	{
		Close(screen);
	}

	public static void HideDialog(GameObject dialog)
	{
		Close(dialog);
	}

	private static void Open(GameObject screen)
	{
		screen.transform.localScale = Vector3.one;
		screen.transform.SetAsLastSibling();
		screen.SetActive(true);
		BaseScreen baseScreen = screen.GetComponent<BaseScreen>();
		baseScreen.WillActivate();
		baseScreen.Activate();
	}

	/// <summary>
	/// DeActivate runs when the closing tween ends, never inside the call: callers raise their
	/// start events after hiding, and the complete events come from DeActivate.
	/// </summary>
	private static void Close(GameObject screen)
	{
		LeanTween.scale(screen, Vector3.zero, 0.2f).setEase(LeanTweenType.easeInQuad).setOnComplete(() => {
			screen.GetComponent<BaseScreen>().DeActivate();
		});
	}
}
