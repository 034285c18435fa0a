/*
 * Plays one narration clip while working through a list of timed segments, and flashes each
 * segment's listed parts red when that segment's wait ends. AudioPlay resets the segment index and
 * stops the clip, then calls PlaySegment, which starts Yinyue for the current segment. Yinyue
 * waits, launches the flash coroutines, moves the index on and calls PlaySegment again, so the
 * segments form a chain that ends when the index passes the last entry. These three methods share
 * the index and the handle of the running segment coroutine. The flash coroutines are started
 * separately and are not tracked, so each one finishes on its own.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One narration segment as set up in the Inspector: how long to wait before its flash, and which
/// mesh and skinned mesh renderers flash. Yinyue reads the Count of both renderer lists directly,
/// so both lists must exist even when they are empty.
/// </summary>
[System.Serializable]
public class AuidoTingdun
{
    /// <summary>
    /// 播放声音的时间单位秒
    /// </summary>
    public float Tingdun;
    /// <summary>
    /// 停顿段落的时间
    /// </summary>
    public float TingdunTime;
    /// <summary>
    /// Parts flashed at the end of this segment; an empty list means no flash.
    /// </summary>
    public List<MeshRenderer> MeshRenderer;
    public List<SkinnedMeshRenderer> SkinnedMeshRenderer;
}

public class ARTKJieShaoAudio : MonoBehaviour
{
    /// <summary>
    /// 标记是否进行语音，用来评估黑板数据展示时不进行语音
    /// </summary>
    public bool StartAudio = false;
    /// <summary>
    /// 间断语音播放，里面是单位声音的时间，停顿的时间，停顿过程中发光的零件
    /// </summary>
    public List<AuidoTingdun> AuidoTingduns;
    /// <summary>
    /// 语音
    /// </summary>
    public AudioSource Audio;
    /// <summary>
    /// Index of the segment Yinyue is working on; PlaySegment does nothing once it reaches
    /// AuidoTingduns.Count.
    /// </summary>
    int num = 0;
    /// <summary>
    /// Handle of the current Yinyue coroutine; PlaySegment stops it before starting the next one,
    /// so only one chain runs at a time.
    /// </summary>
    Coroutine segmentCoroutine = null;

    private void Start()
    {

    }

    /// <summary>
    /// 播放音效
    /// </summary>
    public void AudioPlay()
    {
        // Narration runs only while HeiBanData.Data.SaoMiao is set; otherwise the call does
        // nothing.
        if (!HeiBanData.Data.SaoMiao) return;
        // Restarting always begins at the first segment with the clip rewound; any segment coroutine
        // still running is stopped by the chain below.
        num = 0;
        Audio.Stop();
        Debug.Log("播放语音进入");
        Debug.Log(Audio);
        Debug.Log(Audio.clip);
        Debug.Log(Audio.volume);
        PlaySegment();

    }

    private void PlaySegment()
    {
        // An out-of-range index ends the chain. With three segments, the call made after the third
        // Yinyue sees num == 3 and starts nothing.
        if (AuidoTingduns.Count > num)
        {
            if (segmentCoroutine!=null)
            {
                StopCoroutine(segmentCoroutine);
            }
           segmentCoroutine = StartCoroutine(Yinyue(AuidoTingduns[num]));
        }
    }

    IEnumerator Yinyue(AuidoTingdun AuidoTingdun)
    {
        // The clip starts only if it is not already playing, so later segments do not restart it.
        // The whole list shares one continuous playback, and each Tingdun is counted from the end
        // of the previous segment's wait. For example, Tingdun values 2 and 3 flash the first
        // parts about 2 s into the clip and the second parts about 5 s in.
        if (!Audio.isPlaying)
        {
            Audio.Play();
        }
        // The wait uses real time, so a changed Time.timeScale does not stretch the segment
        // timing.
        yield return new WaitForSecondsRealtime(AuidoTingdun.Tingdun);


        // Each flash runs as its own coroutine, so the next segment's wait begins at once and
        // overlaps the flash.
        if (AuidoTingdun.MeshRenderer.Count != 0)
        {
            StartCoroutine(ShanHong(AuidoTingdun.MeshRenderer));
        }

        if (AuidoTingdun.SkinnedMeshRenderer.Count != 0)
        {
            StartCoroutine(ShanHongs(AuidoTingdun.SkinnedMeshRenderer));
        }
        // The index must move on before the recursive PlaySegment call; with these two lines
        // reversed the same segment would play again and again.
        num++;
        PlaySegment();
    }

    /// <summary>
    /// 停顿过程中的发光
    /// </summary>
    IEnumerator ShanHong(List<MeshRenderer> meshRenderer)
    {
        foreach (var item in meshRenderer)
        {
            item.material.SetColor("_EmissionColor", Color.red);
        }
        yield return new WaitForSecondsRealtime(0.2f);
        foreach (var item in meshRenderer)
        {
            item.material.SetColor("_EmissionColor", Color.black);
        }
        yield return new WaitForSecondsRealtime(0.2f);
        foreach (var item in meshRenderer)
        {
            item.material.SetColor("_EmissionColor", Color.red);
        }
        yield return new WaitForSecondsRealtime(0.2f);
        foreach (var item in meshRenderer)
        {
            item.material.SetColor("_EmissionColor", Color.black);
        }
        yield return new WaitForSecondsRealtime(0.2f);
        foreach (var item in meshRenderer)
        {
            item.material.SetColor("_EmissionColor", Color.red);
        }
        yield return new WaitForSecondsRealtime(0.2f);
        foreach (var item in meshRenderer)
        {
            item.material.SetColor("_EmissionColor", Color.black);
        }
        yield return new WaitForSecondsRealtime(0.2f);
        foreach (var item in meshRenderer)
        {
            item.material.SetColor("_EmissionColor", Color.red);
        }
        yield return new WaitForSecondsRealtime(0.2f);
        foreach (var item in meshRenderer)
        {
            item.material.SetColor("_EmissionColor", Color.black);
        }
        yield return new WaitForSecondsRealtime(0.2f);
        foreach (var item in meshRenderer)
        {
            item.material.SetColor("_EmissionColor", Color.red);
        }
        yield return new WaitForSecondsRealtime(0.2f);
        foreach (var item in meshRenderer)
        {
            item.material.SetColor("_EmissionColor", Color.black);
        }
        yield return new WaitForSecondsRealtime(0.2f);
        foreach (var item in meshRenderer)
        {
            item.material.SetColor("_EmissionColor", Color.red);
        }
        yield return new WaitForSecondsRealtime(0.2f);
        foreach (var item in meshRenderer)
        {
            item.material.SetColor("_EmissionColor", Color.black);
        }
        yield return new WaitForSecondsRealtime(0.2f);
        foreach (var item in meshRenderer)
        {
            item.material.SetColor("_EmissionColor", Color.red);
        }
        yield return new WaitForSecondsRealtime(0.2f);
        foreach (var item in meshRenderer)
        {
            item.material.SetColor("_EmissionColor", Color.black);
        }

    }

    /// <summary>
    /// 停顿过程中的发光
    /// </summary>
    IEnumerator ShanHongs(List<SkinnedMeshRenderer> meshRenderer)
    {
        foreach (var item in meshRenderer)
        {
            item.material.SetColor("_EmissionColor", Color.red);
        }
        yield return new WaitForSecondsRealtime(0.2f);
        foreach (var item in meshRenderer)
        {
            item.material.SetColor("_EmissionColor", Color.black);
        }
        yield return new WaitForSecondsRealtime(0.2f);
        foreach (var item in meshRenderer)
        {
            item.material.SetColor("_EmissionColor", Color.red);
        }
        yield return new WaitForSecondsRealtime(0.2f);
        foreach (var item in meshRenderer)
        {
            item.material.SetColor("_EmissionColor", Color.black);
        }
        yield return new WaitForSecondsRealtime(0.2f);
        foreach (var item in meshRenderer)
        {
            item.material.SetColor("_EmissionColor", Color.red);
        }
        yield return new WaitForSecondsRealtime(0.2f);
        foreach (var item in meshRenderer)
        {
            item.material.SetColor("_EmissionColor", Color.black);
        }
        yield return new WaitForSecondsRealtime(0.2f);
        foreach (var item in meshRenderer)
        {
            item.material.SetColor("_EmissionColor", Color.red);
        }
        yield return new WaitForSecondsRealtime(0.2f);
        foreach (var item in meshRenderer)
        {
            item.material.SetColor("_EmissionColor", Color.black);
        }
        yield return new WaitForSecondsRealtime(0.2f);
        foreach (var item in meshRenderer)
        {
            item.material.SetColor("_EmissionColor", Color.red);
        }
        yield return new WaitForSecondsRealtime(0.2f);
        foreach (var item in meshRenderer)
        {
            item.material.SetColor("_EmissionColor", Color.black);
        }
        yield return new WaitForSecondsRealtime(0.2f);
        foreach (var item in meshRenderer)
        {
            item.material.SetColor("_EmissionColor", Color.red);
        }
        yield return new WaitForSecondsRealtime(0.2f);
        foreach (var item in meshRenderer)
        {
            item.material.SetColor("_EmissionColor", Color.black);
        }
        yield return new WaitForSecondsRealtime(0.2f);
        foreach (var item in meshRenderer)
        {
            item.material.SetColor("_EmissionColor", Color.red);
        }
        yield return new WaitForSecondsRealtime(0.2f);
        foreach (var item in meshRenderer)
        {
            item.material.SetColor("_EmissionColor", Color.black);
        }

    }

}
