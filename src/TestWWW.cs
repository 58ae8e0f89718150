/*
 * Shows a self-hosted ad on the "LogoUI" object, or closes it straight away. Start fetches a
 * tab-separated list, doWithTxt picks one enabled entry at random and stores its link in url, and
 * the image comes from Resources, a persistent-data copy or a download. Every path ends in exactly
 * one of the "showSlefAd" or "closeSlefAd" messages to ui. A parallel 6-second timer closes the ad
 * if no entry was chosen. closeAd and goUrl set Global.showMyAd, so later Start calls close the ad
 * without loading anything.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TestWWW : MonoBehaviour {

    WWW www;
    string url;
    public Button img;
    public Button close;
    string filePath;
    GameObject ui;
    public string fileUrl = "http://203.0.113.10/lv1/path/";
    // Use this for initialization
    void Start () {
        ui = GameObject.Find("LogoUI");
        // Returns before the button listeners are added, so on this path the buttons do nothing.
        if (Global.showMyAd)
        {
            ui.SendMessage("closeSlefAd");
            return;
        }

        close.onClick.AddListener(closeAd);
        img.onClick.AddListener(goUrl);
        // With no connection there is nothing to fetch, so the ad is closed at once instead of
        // waiting for the timeout.
        bool hasNet = GetNetWorkState();
        if (hasNet)
        {
            StartCoroutine(LoadTxt());
            StartCoroutine(NetTimeOut());
        }
        else
        {
            closeAd();
        }
    }

    bool GetNetWorkState()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }
        else
        {
            return true;
        }
    }


    /// <summary>
    /// Closes the ad if no link was chosen within 6 seconds of Start.
    /// </summary>
    IEnumerator NetTimeOut()
    {
        yield return new WaitForSeconds(6.0f);
        // url is assigned only in doWithTxt once an entry is picked, so null here means the list
        // has not arrived or had no usable row.
        if (url == null)
        {
            closeAd();
        }
    }

    string getRandomStr()
    {
        // Appends the current time down to the second (14 digits), so each request URL differs and
        // a cached earlier copy of the file is not returned.
        string s = "?time=" + System.DateTime.Now.ToString("yyyyMMddHHmmss");
        return s;
    }

    void goUrl()
    {
        print("------go:" + url);
        Application.OpenURL(url);
        Global.showMyAd = true;
        ui.SendMessage("closeSlefAd");
    }

   void closeAd()
    {
        print("-----click--------");
        Global.showMyAd = true;
        ui.SendMessage("closeSlefAd");
    }


    IEnumerator  LoadTxt()
    {
        // Both the list and the image download reuse the single www field.
        www = new WWW(fileUrl + "sys_advertise.txt" + getRandomStr());
        yield return  www;
        if (www.error != null)
        {
            print("---:" + www.error);
            closeAd();
        }
        else
        {
            string content = www.text;
            doWithTxt(content);
        }
    }

    void doWithTxt(string s)
    {
        // The first line is treated as a header and skipped. Columns are 0 type, 1 image file
        // name, 2 link and 3 enabled flag.
        string[] all = s.Split('\n');
        print("len:" + all.Length);
        ArrayList al = new ArrayList();
        for (int i = 1; i < all.Length; i++)
        {
            string[] content = all[i].Split('\t');
            // Only rows of type "ad_admob" whose flag is exactly "1" qualify. A trailing "\r" on
            // the flag would make it fail.
            if (content[0].Equals("ad_admob") && content[3].Equals("1"))
            {
                al.Add(content);
                print(i + "--------------" + content[1]);
            }
        }

        print("--------al:" + al.Count + "---");
        if (al.Count > 0)
        {
            // Picks one qualifying row uniformly. With 3 rows, Random.Range(0, 3) yields 0, 1 or
            // 2.
            string[] sArr = (string[])al[Random.Range(0,al.Count)];
            url = sArr[2];
            string src = sArr[1];
            print("-----pic------:" + src);
            // Resources.Load takes names without an extension, so "ad_04.png" becomes "ad_04".
            // Everything after the first dot is dropped.
            string n = src.Substring(0, src.IndexOf("."));
            print("--------local have ---" + n);

            Sprite sp = Resources.Load(n, typeof(Sprite)) as Sprite;
            print("--------check  ---" + filePath);
            if (sp != null)
            {
                print("--------local have ---" + n);
                img.GetComponent<Image>().sprite = sp;
                ui.SendMessage("showSlefAd");
            }
            else
            {
                loadPic(src);
            }
        }
        else
        {
            closeAd();
        }
    }

    void testShow()
    {
        Sprite s = Resources.Load("ad_04", typeof(Sprite)) as Sprite;
        print("--------test  ---" + filePath);
        if (s != null)
        {
            img.GetComponent<Image>().sprite = s;
            ui.SendMessage("showSlefAd");
        }
    }

    void loadPic(string src)
    {
        filePath = Application.persistentDataPath + "/" + src;
        print("-----------pers path:" + filePath);
        if (System.IO.File.Exists(filePath))
        {
            Debug.Log("文件已存在");
            StartCoroutine(LoadImg(filePath, false));
        }
        else
        {
            Debug.Log("文件开始下载http://");
            StartCoroutine(LoadImg(fileUrl +src+ getRandomStr(), false));
        }
    }
    
    IEnumerator LoadImg(string u,bool save)
    {
        www = new WWW(u);
        yield return www;
        if (www.error != null)
        {
            print("error");
            closeAd();
        }
        else
        {
            Texture2D t = www.texture;
            // Both callers pass false, so the PNG is never written back and later runs download
            // again.
            if (save)
            {
                byte[] pngData = t.EncodeToPNG();
                System.IO.File.WriteAllBytes(filePath, pngData);
                print("------save img");
            }
            // The sprite covers the whole texture with its pivot at the bottom-left corner.
            Sprite tempSp = Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0, 0));
            img.GetComponent<Image>().sprite = tempSp;
            Debug.Log("加载完成" + t.width);
            ui.SendMessage("showSlefAd");
        }

    }

}
