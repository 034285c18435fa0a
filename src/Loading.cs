/*
 * Holds static state and coroutines for three jobs: reading the tank catalogue, syncing news
 * entries between the server and folders under persistentDataPath/News, and downloading and
 * unpacking tank bundles into persistentDataPath/AB. Entries read from disk go to Data and entries
 * from the server go to WData. A non-link entry URL becomes that tank's ZIPNameURL, which
 * LoadZipFromWWW later downloads. pingNet keeps wwws current, and LoadingWData only contacts the
 * server when that reply reads 200. Archives use a length-prefixed layout that BackByte splits
 * recursively and WriteByte writes out.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class Loading
{
    public static List<ImageData> Data = new List<ImageData>();
    public static List<ImageData> WData = new List<ImageData>();
    public static int NewMessageCount = 0;
    public static List<ImageData> back = new List<ImageData>();
    /// <summary>
    /// Catalogue of every known tank keyed by Id; TankLocalDic holds only the tanks whose bundle
    /// folder is on disk.
    /// </summary>
    public static Dictionary<int, Data> TankDataDic = new Dictionary<int, Data>();
    public static Dictionary<int, Data> TankLocalDic = new Dictionary<int, Data>();

    private static string path;
    public static string AbPath;
    /// <summary>
    /// Running pingNet coroutine, kept so SenceManager starts it only once.
    /// </summary>
    public static Coroutine coroutine;

    public static string TimePath;
    /// <summary>
    /// Latest status reply from pingNet; LoadingWData reads its text, so pingNet must have run
    /// first.
    /// </summary>
    public static WWW wwws;
    //服务器地址，启动时可以设置
    public static string Server = "http://203.0.113.10";

    #region 外部调用方法

    #region 加载坦克基本数据

    public static void LoadTanKeData()
    {
        MyData tankD = Resources.Load<MyData>("数据");
        if (tankD.ddata.Length > 0)
            for (int i = 0; i < tankD.ddata.Length; i++)
            {
                // An entry with a repeated Id replaces the earlier one.
                if (!TankDataDic.ContainsKey(tankD.ddata[i].Id))
                    TankDataDic.Add(tankD.ddata[i].Id, tankD.ddata[i]);
                else
                    TankDataDic[tankD.ddata[i].Id] = tankD.ddata[i];
            }
    }

    /// <summary>
    /// Searches linearly by bundle name and returns the first match, or null.
    /// </summary>
    public static Data BackData(string TankName)
    {
        Data da = null;
        foreach (var item in TankDataDic)
        {
            if (item.Value.AbName.Equals(TankName))
            {
                da = item.Value;
                break;
            }
        }
        return da;
    }

    public static Data BackData(int Id)
    {
        Debug.Log("id" + Id + "shuju" + TankDataDic.Count);
        return TankDataDic.ContainsKey(Id) ? TankDataDic[Id] : null;
    }

    /// <summary>
    /// 返回文件名，根据文件夹的名字截取
    /// </summary>
    /// <param name="DirPath"></param>
    /// <returns></returns>
    public static string BackName(string DirPath)
    {
        // Keeps the last path segment and drops its final four characters, which removes the Path
        // suffix that bundle folders carry: .../AB/T34Path becomes T34Path and then T34. A segment
        // shorter than four characters throws.
        string ss = DirPath.Replace(@"\", "/");
        ss = ss.Remove(0, ss.LastIndexOf("/") + 1);
        ss = ss.Remove(ss.Length - 4);
        return ss;
    }

    #endregion

    #region 获取网站开启状态

    public static IEnumerator pingNet()
    {
        // Polls the status page forever, once per reply plus half a second, and leaves each reply
        // in wwws.
        while (true)
        {
            string url = Server + "/status/lianwang.php ";
            wwws = new WWW(url);
            yield return wwws;
            yield return new WaitForSeconds(0.5f);
        }
    }

    #endregion 获取网站开启状态

    public static bool ContainID(int id)
    {
        return TankDataDic.ContainsKey(id);
    }

    #endregion 外部调用方法

    #region 本地加载

    /// <summary>
    /// 第一部分：加载更新内容
    /// </summary>
    /// <param name="thisSprite">三个要更新图标</param>
    /// <param name="thisText">三个要跟新的文本</param>
    /// <returns></returns>
    public static IEnumerator LoadingStartTexture(Image[] thisSprite, Text[] thisText)
    {
        path = Application.persistentDataPath + "/News";
        yield return null;
        WWW ww = new WWW(path);
        yield return ww;
        // Runs only when there are more than two saved entries, and reads Data[i] for every Image,
        // so Data needs at least as many entries as thisSprite has.
        if (Data.Count > 2)
        {
            for (int i = 0; i < thisSprite.Length; i++)
            {
                if (!string.IsNullOrEmpty(Data[i].URL))
                {
                    thisSprite[i].GetComponent<StartImage>().data.IsURL = true;
                    thisSprite[i].GetComponent<StartImage>().data.URL = Data[i].URL;
                }
                // The sprite covers the Image's own size, measured from the texture's bottom-left
                // corner.
                thisSprite[i].sprite = Sprite.Create((Texture2D)Data[i].texture, new Rect(Vector2.zero, thisSprite[i].rectTransform.sizeDelta), thisSprite[i].rectTransform.sizeDelta / 2);
                try
                {
                    thisText[i].text = Data[i].ShowText;
                }
                catch
                {
                    // Any failure while setting the text, such as thisText being shorter than
                    // thisSprite, is rethrown as an ArgumentNullException.
                    throw new ArgumentNullException("错误信息!");
                }
            }
        }
    }

    public static IEnumerator LoadingWData(GameObject go)
    {
        Debug.Log("加载一次网络数据");
        if (TankDataDic.Count < 1)
            LoadTanKeData();
        // Existing subfolders are counted so that new entries go into folders numbered after them;
        // with folders 0 and 1 present, the next entry goes to 2.
        string FirstPath = Application.persistentDataPath + "/News/";
        int num = 0;
        if (Directory.Exists(FirstPath))
            num = Directory.GetDirectories(FirstPath).Length;
        else
        {
            num = 0;
            Directory.CreateDirectory(FirstPath);
        }

        yield return null;
        // The server is contacted only when the last status reply was 200; otherwise execution
        // falls through to SetStart with nothing new.
        if (wwws.text == "200")
        {
            WWWForm wf = new WWWForm();
            // lasttime is the value saved by the last WriteDownTime, or the fixed string sdf
            // before any has been saved.
            wf.AddField("lasttime", BackTime());
            WWW ss = new WWW(Server + "/artanks/info.php", wf);

            yield return ss;
            string str = ss.text;
            JsonData jd = JsonMapper.ToObject(str);
            // The caller's object is shown only when the server returned at least one entry.
            if (jd.Count > 0)
                go.SetActive(true);
            for (int i = 0; i < jd.Count; i++)
            {
                ImageData ImageD = new ImageData();
                ImageD.ID = Convert.ToInt32(jd[i]["ID"].ToString());
                // The server marks a link entry with 2, and the same flag is written back as 2 or
                // 0 below.
                ImageD.IsURL = jd[i]["IsURL"].ToString() == "2";
                JsonData da = jd[i]["URL"];
                // A missing URL becomes kong, which has four characters and so never passes the
                // length check for a download address.
                if (da != null)
                    ImageD.URL = jd[i]["URL"].ToString();
                else
                    ImageD.URL = "kong";
                ImageD.ShowText = jd[i]["ShowText"].ToString();
                ImageD.ModelID = Convert.ToInt32(jd[i]["rid"].ToString());
                WWW www = new WWW(jd[i]["texture"].ToString());
                yield return www;
                ImageD.texture = www.texture;
                if (!WData.Contains(ImageD))
                    WData.Add(ImageD);
                Debug.Log(WData.Count + "             网络数据个数");
                // A non-link URL longer than five characters is taken as the archive address for
                // the model given by rid.
                if (!ImageD.IsURL && ImageD.URL.Length > 5 && TankDataDic.ContainsKey(ImageD.ModelID))
                {
                    TankDataDic[ImageD.ModelID].ZIPNameURL = ImageD.URL;
                }
            }
            // Entries are saved from the last index to the first, one per numbered folder, and a
            // folder that already has text.txt keeps its contents.
            for (int i = WData.Count - 1; i >= 0; i--)
            {
                string DirPath = FirstPath + "/" + num;
                num++;
                if (!Directory.Exists(DirPath))
                {
                    Directory.CreateDirectory(DirPath);
                }
                string text = DirPath + "/text.txt";
                string texture = DirPath + "/Texture.png";
                if (!File.Exists(text))
                {
                    // Line layout: ID, link flag, URL, then ShowText (which may span several
                    // lines), then ModelID last; LoadingLocal reads it back in the same order.
                    string[] ss1 = { WData[i].ID.ToString(), WData[i].IsURL ? "2" : "0", WData[i].URL, WData[i].ShowText, WData[i].ModelID.ToString() };
                    File.WriteAllLines(text, ss1);
                    Texture2D t2d = (Texture2D)WData[i].texture;
                    File.WriteAllBytes(texture, t2d.EncodeToPNG());
                }
            }
        }
        // Runs whether or not the server was reached.
        UIShowType.instance.SetStart();
    }

    public static IEnumerator LoadingLocal()
    {
        Debug.Log("加载一次本地数据");
        string DirPath = string.Format("{0}{1}", Application.persistentDataPath, "/News/");
        // Disk is read only while Data is still empty; otherwise the folder is created if needed
        // and nothing is read.
        if (Directory.Exists(DirPath) && Data.Count < 1)
        {
            string[] dirs = Directory.GetDirectories(DirPath);
            for (int i = 0; i < dirs.Length; i++)
            {
                ImageData da = new ImageData();
                string text = dirs[i] + "/text.txt";
                string texture = dirs[i] + "/Texture.png";
                if (File.Exists(text))
                {
                    string[] das = File.ReadAllLines(text);
                    da.ID = Convert.ToInt32(das[0]);
                    da.IsURL = Convert.ToInt32(das[1]) == 2;
                    da.URL = das[2];
                    da.ShowText = string.Join("\n", das, 3, das.Length - 4);
                    da.ModelID = Convert.ToInt32(das[das.Length - 1]);
                    if (!da.IsURL && da.URL.Length > 5 && TankDataDic.ContainsKey(da.ModelID))
                    {
                        TankDataDic[da.ModelID].ZIPNameURL = da.URL;
                    }
                }
                else
                {
                    // A folder without text.txt is skipped, even if it holds a texture.
                    continue;
                }
                if (File.Exists(texture))
                {
                    FileStream fsr = new FileStream(texture, FileMode.Open, FileAccess.Read);//打开说有的图片
                    fsr.Seek(0, SeekOrigin.Begin);
                    byte[] bt = new byte[fsr.Length];
                    fsr.Read(bt, 0, (int)fsr.Length);
                    //关闭当前文件流
                    fsr.Close();
                    //释放当前文件流占用的所有资源
                    fsr.Dispose();
                    fsr = null;
                    int width = 662;
                    int height = 304;
                    // LoadImage replaces these dimensions with those of the saved PNG.
                    Texture2D tt = new Texture2D(width, height);
                    tt.LoadImage(bt);
                    da.texture = tt;
                }
                if (!Data.Contains(da))
                {
                    Data.Add(da);
                }
            }
        }
        else
        {
            Directory.CreateDirectory(DirPath);
            Debug.Log("出错！文件不存在");
        }

        yield return null;
    }

    #endregion 本地加载

    #region 返回提取的信息

    public static ImageData[] BackThreeMessage()
    {
        // back is cleared and reused on each call, and the caller receives a copy of it as an
        // array.
        back.Clear();
        if (Data.Count < 3)
        {
            for (int i = 0; i < Data.Count; i++)
            {
                back.Add(Data[i]);
            }
        }
        else
        {
            // With three or more entries it returns the last three, last first: for five entries,
            // indices 4, 3 and 2.
            for (int i = 0; i < 3; i++)
            {
                back.Add(Data[Data.Count - 1 - i]);
            }
        }
        return back.ToArray();
    }

    #region 保存更新日期

    public static IEnumerator WriteDownTime()
    {
        TimePath = Application.persistentDataPath + "/Time.txt";
        WWW w = new WWW(Server + "/artanks/time.php");
        yield return w;
        // Saves the server's reply unchanged, so the next LoadingWData sends it as lasttime.
        File.WriteAllText(TimePath, w.text);
    }

    public static string BackTime()
    {
        TimePath = Application.persistentDataPath + "/Time.txt";
        if (!File.Exists(TimePath))
            return "sdf";
        else
            return File.ReadAllText(TimePath);
    }

    #endregion 保存更新日期

    #endregion 返回提取的信息

    #region 操作文件夹方法

    public static string backABPath(int id)
    {
        string path = Application.persistentDataPath + "/AB";
        Data da = BackData(id);
        // Uses Data's implicit bool conversion as a null check; the result is
        // persistentDataPath/AB/{AbName}Path/.
        if (da)
            return string.Format("{0}{1}{2}{3}", path, "/", da.AbName, "Path/");
        else return null;
    }

    /// <summary>
    /// 删除已存储的模型
    /// </summary>
    /// <param name="da">要删除的坦克数据</param>
    public static void DeleteDir(Data da)
    {
        // Removes the tank from all three lookups before deleting its folder; for an unknown id
        // the path is null, the existence check fails, and nothing is deleted.
        if (TankManager.instance.LocalTank.ContainsKey(da.Id))
            TankManager.instance.LocalTank.Remove(da.Id);
        if (TankLocalDic.ContainsKey(da.Id))
            TankLocalDic.Remove(da.Id);
        if (FilePancel.instance.AllImage.ContainsKey(da.Id))
            FilePancel.instance.AllImage.Remove(da.Id);
        string path = backABPath(da.Id);
        if (Directory.Exists(path))
        {
            Directory.Delete(path, true);
        }
    }

    /// <summary>
    /// 加载本地AB包路径的数据
    /// </summary>
    public static void LoadLocalABPath()
    {
        AbPath = Application.persistentDataPath + "/AB/";
        if (Directory.Exists(AbPath))
        {
            var tstr = Directory.GetDirectories(AbPath);
            for (int i = 0; i < tstr.Length; i++)
            {
                // Each folder under AB is expected to be named {AbName}Path for a tank in
                // TankDataDic, and BackName strips the suffix to find it.
                Data iD = BackData(BackName(tstr[i]));
                if (!TankLocalDic.ContainsKey(iD.Id))
                {
                    TankLocalDic.Add(iD.Id, iD);
                    TankManager.instance.LocalTank.Add(iD.Id, iD);
                }
            }
            // The file panel is refreshed only when the AB folder already existed.
            TankManager.instance.filePanel.MianbanCHang();
        }
        else
        {
            Directory.CreateDirectory(AbPath);
        }
    }

    #endregion 操作文件夹方法

    #region xiazaizip

    public static IEnumerator LoadZipFromWWW(Data da, bool Next)
    {
        // The archive is saved as persistentDataPath/ZIP/{AbName}Path.zip before it is unpacked.
        Debug.Log(da);
        Debug.Log(da.AbName);
        // 如果资源在本地丢失，就重新下载，服务器上存放AB包
        string ZipPath = string.Format("{0}{1}{2}{3}", Application.persistentDataPath, "/ZIP/", da.AbName, "Path.zip");
        //先判断文件夹存在不
        string pat = ZipPath.Remove(ZipPath.LastIndexOf("/"));
        if (!Directory.Exists(pat))
        {
            Directory.CreateDirectory(pat);
        }
        WWW ww = new WWW(da.ZIPNameURL);
        Debug.Log(da.ZIPNameURL);
        // The fraction is rounded to three decimals, so 0.12345 becomes 0.123 and shows as 12.3%.
        while (ww.progress < 0.999)
        {
            LoadingProgress.instance.ShowPro("下载进度：" + Math.Round(ww.progress, 3) * 100 + "%");
            yield return new WaitForSeconds(0.05f);
        }
        Debug.Log(ww.progress);
        LoadingProgress.instance.HidePro();
        // Polling stops at 0.999, so this yield waits for the request to finish before its bytes
        // or error are read.
        yield return ww;
        // On success the bytes are saved and unpacked; on failure nothing is saved and only GoFind
        // is reset.
        if (string.IsNullOrEmpty(ww.error))
        {
            File.WriteAllBytes(ZipPath, ww.bytes);
            UnZip(Next, da, ZipPath, null);
        }
        else
            TankManager.instance.GoFind = false;
    }

    /// <summary>
    /// Downloads a fixed archive named QiuJiEr and unpacks it into AB/QiuJiErPath, without adding
    /// it to TankLocalDic.
    /// </summary>
    public static IEnumerator LoadZipFromWWWcc(bool Next)
    {
        // 如果资源在本地丢失，就重新下载，服务器上存放AB包
        string ZipPath = string.Format("{0}{1}{2}{3}", Application.persistentDataPath, "/ZIP/", "QiuJiEr", "Path.zip");
        //先判断文件夹存在不
        string pat = ZipPath.Remove(ZipPath.LastIndexOf("/"));
        if (!Directory.Exists(pat))
        {
            Directory.CreateDirectory(pat);
        }
        WWW ww = new WWW("G:/DALDEREX/Unity2017.1.0/ARTank/Assets/SELLEREN/ZIP/QiuJiErPath.zip");
        while (ww.progress < 0.999)
        {
            LoadingProgress.instance.ShowPro("下载进度：" + Math.Round(ww.progress, 3) * 100 + "%");
            yield return new WaitForEndOfFrame();
        }
        LoadingProgress.instance.HidePro();
        yield return ww;
        if (string.IsNullOrEmpty(ww.error))
        {
            File.WriteAllBytes(ZipPath, ww.bytes);
        }
        else
            yield break;
        ZipPath = ZipPath == null ? string.Format("{0}{1}{2}{3},", Application.persistentDataPath, "/ZIP/", "QiuJiEr", "Path.zip") : ZipPath;
        AbPath = string.Format("{0}{1}{2}{3}", Application.persistentDataPath, "/AB/", "QiuJiEr", "Path");
        FenZIP(ZipPath, AbPath);
    }

    public static void UnZip(bool Next, Data da, string ZipPath = null, string AbPath = null)
    {
        ZipPath = ZipPath == null ? string.Format("{0}{1}{2}{3}", Application.persistentDataPath, "/ZIP/", da.AbName, "Path.zip") : ZipPath;
        AbPath = AbPath == null ? string.Format("{0}{1}{2}{3}", Application.persistentDataPath, "/AB/", da.AbName, "Path") : AbPath;
        LoadingProgress.instance.ShowPro("解压中...：");
        FenZIP(ZipPath, AbPath);
        LoadingProgress.instance.HidePro();
        // When Next is true the file screen takes over; when false, this tank's tracking handler
        // is reset through the target that ARTarget put in HasModel, and the model is created.
        if (Next)
            StartButtonMessage.ClickFile();
        else
        {
            TankManager.instance.HasModel[da.Id].GetComponent<Vuforia.DefaultTrackableEventHandler>().OnTrackingLost();
            TankManager.instance.CreatSet(da.Id, true);
        }
        TankManager.instance.GoFind = false;
        // The tank is recorded as local after its model is created, so a later ValidationModel
        // takes the local path.
        if (!TankLocalDic.ContainsKey(da.Id))
        {
            TankLocalDic.Add(da.Id, da);
        }
    }

    #endregion xiazaizip

    #region 解压方法

    /// <summary>
    /// 解压缩
    /// </summary>
    /// <param name="zipPath">压缩目录</param>
    /// <param name="OutPath">解压缩路劲</param>
    public static void FenZIP(string zipPath, string OutPath)
    {
        if (!Directory.Exists(OutPath))
        {
            Directory.CreateDirectory(OutPath);
        }
        // A missing archive returns silently, after the output folder has already been created.
        if (!File.Exists(zipPath))
        {
            return;
        }
        LoadingProgress.instance.ShowPro("分析中...： " + zipPath);
        //打开压缩文件
        FileStream fsr = new FileStream(zipPath, FileMode.Open);
        LoadingProgress.instance.ShowPro("数据获取...：");
        //将压缩文件内容读取到二级制数组中等待分析
        byte[] bytes = new byte[fsr.Length];
        // The whole archive is read into memory at once.
        fsr.Read(bytes, 0, (int)fsr.Length);
        fsr.Close();
        LoadingProgress.instance.ShowPro("分析完成...：");
        //在将压缩后的文件进行解析
        BackByte(bytes, OutPath);
        LoadingProgress.instance.ShowPro("处理完成...：");
    }

    static int partCount = 0;

    /// <summary>
    /// 分析压缩文件
    /// </summary>
    /// <param name="Allb">读取的文件数组</param>
    /// <param name="Path">解压缩到的路劲</param>
    private static void BackByte(byte[] Allb, string Path)
    {
        // partCount is never reset, so the number shown keeps counting across archives.
        partCount++;
        LoadingProgress.instance.ShowPro(string.Format("{0}{1}", "处理一部分...：", partCount));
        int NumSize = 4; //存储长度的数组的长度
        // Layout: a 4-byte length N in the platform's byte order, then N bytes holding one entry,
        // then the rest of the archive in the same layout; for N = 20, the entry is bytes 4 to 23
        // and the rest starts at byte 24.
        int FileSize = BitConverter.ToInt32(BackByte(Allb, 0, NumSize), 0); //文件名长度
        //分开文件
        byte[] FilenName = BackByte(Allb, NumSize, FileSize); //文件名数组
        byte[] FileByte = BackByte(Allb, NumSize + FileSize, Allb.Length - NumSize - FileSize); //文件内容的数组
        Debug.Log("这个路劲           " + Path);
        //写数据
        WriteByte(Path, FilenName);
        // Recursion, one level per entry, ends once four bytes or fewer remain.
        if (FileByte.Length > NumSize)
        {
            BackByte(FileByte, Path);
        }
    }

    /// <summary>
    /// 写入解析后获得的数据
    /// </summary>
    /// <param name="Path">写入数据的位置</param>
    /// <param name="Content">写入数据的数组</param>
    private static void WriteByte(string Path, byte[] Content)
    {
        int NumSize = 4; //存储长度的数组的长度
        //读数据
        int FileSize = BitConverter.ToInt32(BackByte(Content, 0, NumSize), 0);
        // An entry holds a 4-byte name length M, then M bytes of name decoded with
        // Encoding.Default, then the file contents.
        string fileName = System.Text.Encoding.Default.GetString(BackByte(Content, NumSize, FileSize));
        string root = System.IO.Path.GetFullPath(Path);
        if (!root.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
            root += System.IO.Path.DirectorySeparatorChar;
        string target = System.IO.Path.GetFullPath(System.IO.Path.Combine(root, fileName));
        // The name is resolved against the output folder, and an entry whose path lands outside
        // it, such as one starting with ../, is skipped with a warning.
        if (!target.StartsWith(root, StringComparison.Ordinal))
        {
            Debug.LogWarning("跳过无效文件名: " + fileName);
            return;
        }
        Path = target;
        //把压缩过的文件写入解压路径
        {
            byte[] FileByte = BackByte(Content, NumSize + FileSize, Content.Length - NumSize - FileSize);
            // An existing file with that name is overwritten.
            File.WriteAllBytes(Path, FileByte);
        }
    }

    #endregion 解压方法

    #region 辅助方法

    /// <summary>
    /// 获取特定文件
    /// </summary>
    /// <typeparam name="MyType">数组类型</typeparam>
    /// <param name="ThisByte">数组字节</param>
    /// <param name="StartIndex">缓存起点</param>
    /// <param name="Count">获取长度</param>
    /// <returns></returns>
    private static MyType[] BackByte<MyType>(MyType[] ThisByte, int StartIndex, int Count)
    {
        // Copies Count items starting at StartIndex; a range that runs past the end of ThisByte
        // throws.
        MyType[] AllByte = new MyType[Count];
        for (int i = 0; i < Count; i++)
        {
            AllByte[i] = ThisByte[StartIndex + i];
        }
        return AllByte;
    }

    private static string BackPassword(string name)
    {
        Debug.Log(name + "       mima ");
        if (name.Contains("."))
        {
            // The name is cut at its first dot, so T34.zip becomes T34.
            name = name.Remove(name.IndexOf("."));
        }
        UTF8Encoding utf = new UTF8Encoding();
        byte[] bt = utf.GetBytes(name);

        // A byte's hash code is its own value, so the result joins the decimal values of the
        // first, last and middle bytes; for ab the bytes 97 and 98 give 97, 98 and 98, which is
        // 979898.
        string mima = bt[0].GetHashCode().ToString()
            + bt[bt.Length - 1].GetHashCode().ToString()
            + bt[bt.Length / 2].GetHashCode().ToString();
        return mima;
    }

    #endregion 辅助方法
}
