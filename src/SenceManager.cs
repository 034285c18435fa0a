/*
 * Provides one manager per scene that starts the network status poll once and loads scenes
 * asynchronously with an optional fill bar. The static LoadScene runs its coroutine on instance,
 * so an object with this script must exist in the current scene. Landscape orientation is set in
 * Awake and set again after each load.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SenceManager : MonoBehaviour
{
    public static SenceManager instance;

    private float Progress = 0;

    public AsyncOperation asyOperation;//异步操作

    public Data daToLoad;

    private void Awake()
    {
        instance = this;
        if (Loading.coroutine == null)
            Loading.coroutine = StartCoroutine(Loading.pingNet());
        Screen.orientation = ScreenOrientation.Landscape;
    }

    /// <summary>
    /// 加载场景
    /// </summary>
    /// <param name="SceneName"> 场景名称</param>
    /// <param name="parentIm"> 进度条所在的父物体</param>
    public static void LoadScene(string SceneName = "默认虚拟场景", Image parentIm = null)
    {
        if (SceneManager.GetActiveScene().name.Equals(SceneName))
            return;
        if (parentIm != null)
        {
            parentIm.enabled = true;
            // The fill bar is the first child of parentIm, and both are hidden again once loading
            // finishes.
            instance.StartCoroutine(instance.StartLoadingScene(SceneName, parentIm.transform.GetChild(0).GetComponent<Image>()));
        }
        else
        {
            instance.StartCoroutine(instance.StartLoadingScene(SceneName));
        }
    }

    /// <summary>
    /// 开始加载场景
    /// </summary>
    /// <param name="sceneName"></param>
    /// <param name="image"></param>
    /// <returns></returns>
    private IEnumerator StartLoadingScene(string sceneName, Image image = null)
    {
        asyOperation = SceneManager.LoadSceneAsync(sceneName);//使用场景的名称
        // The loop exits once progress passes 0.999, and the wait below covers the final
        // activation step.
        while (asyOperation.progress <= 0.999)
        {
            if (image != null)
            {
                if (!image.enabled)
                    image.enabled = true;
                image.fillAmount = asyOperation.progress;
            }
            yield return new WaitForEndOfFrame();
        }
        //加载完成
        yield return new WaitUntil(() => asyOperation.isDone);
        if (image)
        {
            image.fillAmount = 0;
            image.enabled = false;
            // The parent is hidden only when a fill bar was passed, which matches what LoadScene
            // enabled.
            image.transform.parent.GetComponent<Image>().enabled = false;
        }
        if (Screen.orientation != ScreenOrientation.Landscape)
            Screen.orientation = ScreenOrientation.Landscape;
    }
}
