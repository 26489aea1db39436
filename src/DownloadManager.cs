/*
 * Keeps a cache of URL downloads in persistent data under names derived from each URL.
 * DownloadFile reports a file that is already cached at once with false. Otherwise it trims the
 * cache and downloads asynchronously into a .tmp name, which OnDownloadCompleted renames before
 * reporting true. Each call overwrites the url, file and callback fields.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using DG.Tweening;
using UnityEngine;

public class DownloadManager {
    public static string PREFIX = "vdad_";
    public static string TMP = ".tmp";
    public static int MAX_CACHE_NUM = 20;

    private string localFile;
    Action<bool> onCompletedAction;

    string url;

    public void DownloadFile(string url, Action<bool> onCompletedAction) {
        if (string.IsNullOrEmpty(url)) {
            return;
        }
        this.url = url;
        this.localFile = GetLocalFile(url);
        this.onCompletedAction = onCompletedAction;

        if (File.Exists(this.localFile)) {
            NotifyCompleted(false);
            return;
        }

        // Trimming runs first, so the new file is not yet counted.
        DeleteOldFiles();
        DoDownload();
        PlatformUtils.ReportEvent(FloatVideoAd.CATE, FloatVideoAd.ACT_DOWNLOAD_VIDEO);
    }

    private void DoDownload() {
        WebClient webClient = new WebClient();
        webClient.DownloadFileCompleted += OnDownloadCompleted;
        webClient.DownloadFileAsync(new Uri(url), localFile+TMP);
    }

    //下载某个文件完毕之后的回调
    public void OnDownloadCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e) {
        if (e == null || e.Error == null) {
            // Only a download without an error is renamed and reported.
            File.Move(localFile + TMP, localFile);
            NotifyCompleted(true);
        }
    }

    public static string GetLocalFile(string url) {
        var ext = Path.GetExtension(url);
        var urlBytes = Encoding.UTF8.GetBytes(url);
        // Base64 of the UTF-8 URL, with '/' replaced by '_' so it stays one file name, followed by
        // the URL's extension.
        var base64 = Convert.ToBase64String(urlBytes).Replace('/', '_');
        return Application.persistentDataPath + "/" +  PREFIX + base64 + ext;
    }

    public static bool IsFileExit(string url) {
        var localFile = GetLocalFile(url);
        return File.Exists(localFile);
    }

    public void NotifyCompleted(bool isDownload) {
        if (onCompletedAction != null) {
            onCompletedAction(isDownload);
        }
    }

    public void DeleteOldFiles() {
        DirectoryInfo dir = new DirectoryInfo(Application.persistentDataPath);
        FileInfo[] files = dir.GetFiles(PREFIX + "*");
        if (files.Length > MAX_CACHE_NUM) {
            // With 23 matching files and a limit of 20, the 3 oldest by write time are deleted;
            // .tmp files match the prefix too.
            var list = files.OrderBy(f => f.LastWriteTime);
            var enumerator = list.GetEnumerator();
            for (int i = 0; i < list.Count() - MAX_CACHE_NUM; i++) {
                if (enumerator.MoveNext()) {
                    enumerator.Current.Delete();
                }
            }
        }
    }
}
