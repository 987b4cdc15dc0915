/*
 * Loads per-stage sprite bundles from StreamingAssets, from files named "stage" plus the stage
 * number. The current bundle is kept in a static field so that GetSprite can read sprites from
 * anywhere. LoadNextStage works out when a level crosses into a new stage and swaps the bundle
 * asynchronously behind a Loading dialog.
 */
using System.Collections;
using System.IO;
using UnityEngine;

public class AssetBundleLoader : MonoBehaviour
{
    public Object Obj;

    private static AssetBundle bundle;
    private static AssetBundle nextBundle = null;
    /// <summary>
    /// Number of levels per stage, held as a float so the divisions below are not truncated. Level
    /// n belongs to stage ceil(n/25), so levels 1 to 25 are stage 1.
    /// </summary>
    private const float STAGE_LEVELS_COUNT = 25;

    // Use this for initialization
    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
    }

    public IEnumerator DownloadAssetBundle<T>(string asset, string url, int version) where T : UnityEngine.Object
    {
        // Resets Obj and yields each frame until Unity's cache is ready.
        Obj = null;

        while (!Caching.ready)
            yield return null;
    }

    public void LoadLocalBundle(int stage)
    {
        bundle = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, "stage" + stage));
        if (bundle == null)
        {
            Debug.Log("Failed to load AssetBundle!");
            return;
        }
        Debug.Log("bundle name: " + bundle.name);
        Debug.Log("bundle: " + bundle);
    }


    public void LoadNextStage(int currentLevel)
    {
        // Example: level 25 gives stages 1 and 2, so stage 2 loads; level 24 gives stages 1 and 1,
        // and nothing loads.
        int currentStage = Mathf.CeilToInt(currentLevel / STAGE_LEVELS_COUNT);
        int nextStage = Mathf.CeilToInt((currentLevel + 1) / STAGE_LEVELS_COUNT);
        if (currentStage == nextStage)
        {
            return;
        }
        if (nextStage > currentStage)
        {
            StartCoroutine(LoadLocalBundleAsync(nextStage));
        }
    }

    public IEnumerator LoadLocalBundleAsync(int stage)
    {
        GameObject screenObj = ScreenManager.ShowDialog("Loading");
        AssetBundleCreateRequest createRequest = AssetBundle.LoadFromFileAsync(Path.Combine(Application.streamingAssetsPath, "stage" + stage));
        yield return createRequest;
        nextBundle = createRequest.assetBundle;
        // On failure the previous bundle stays current and the Loading dialog is closed.
        if (nextBundle == null)
        {
            Debug.Log("Failed to load AssetBundle!");
            ScreenManager.HideDialog(screenObj);
            yield break;
        }
        Debug.Log("bundle: " + nextBundle);
        // The previous stage's bundle is unloaded; sprites already taken from it stay.
        if (bundle != null)
        {
            bundle.Unload(false);
        }
        bundle = nextBundle;
        ScreenManager.HideDialog(screenObj);
    }

    /// <summary>
    /// Reads from whichever bundle is current, so a stage must have been loaded first.
    /// </summary>
    public static Sprite GetSprite(string spriteName)
    {
        return bundle.LoadAsset(spriteName, typeof(Sprite)) as Sprite;
    }

    public static Texture2D LoadStreamingAsset(string assetPath)
    {
        WWW www = new WWW(Path.Combine(Application.streamingAssetsPath, assetPath));
        // Polls the request until it is done on the calling thread, and returns null when it
        // reports an error.
        while (!www.isDone) { }
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("Error: " + www.error);
            return null;
        }
        Debug.Log("texture : " + www.texture);
        return www.texture;
    }

}
