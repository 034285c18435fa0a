/*
 * Loads news entries when the scene starts: local folders first, then the server, then the server
 * time is saved. The order matters because LoadingWData sends the time stored by the previous run,
 * which WriteDownTime then replaces.
 */
using System.Collections;
using UnityEngine;

public class MoveTexture : MonoBehaviour
{
    public static MoveTexture instance;
    public GameObject ShowImage;

    private Coroutine coroutine;

    private void Awake()
    {
        instance = this;
        if (Loading.WData.Count < 1 || Loading.Data.Count < 1)
            StartCoroutine(GetData());
    }

    public IEnumerator GetData()
    {
        if (coroutine != null)
            StopCoroutine(coroutine);
        if (Loading.Data.Count < 1)
        {
            coroutine = StartCoroutine(Loading.LoadingLocal());
            yield return coroutine;
        }
        if (Loading.WData.Count < 1)
        {
            coroutine = StartCoroutine(Loading.LoadingWData(ShowImage));
            yield return coroutine;
        }
        coroutine = StartCoroutine(Loading.WriteDownTime());
    }
}
