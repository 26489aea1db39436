/*
 * Shows the LoadingPanel dialog in two independent ways: a timed copy that closes itself and then
 * runs a callback, and a single tracked copy opened by StartLoading and closed by EndLoading. Only
 * the tracked copy is stored, so EndLoading never closes a timed copy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadingDialog : Dialog
{
    static LoadingDialog loadingPanel;

    public static void ShowDialog(float dismissTime, System.Action dismissCallback)
    {
        LoadingDialog dialog = (LoadingDialog)DialogUtil.ShowDialog("LoadingPanel");
        dialog.StartAutoDismiss(dismissTime, dismissCallback);
    }

    public static void StartLoading()
    {
        if (loadingPanel != null)
            return;

        loadingPanel = (LoadingDialog)DialogUtil.ShowDialog("LoadingPanel");
    }

    public static void EndLoading()
    {
        if (loadingPanel != null)
        {
            loadingPanel.Close();
            loadingPanel = null;
        }
    }

    public override bool Closable()
    {
        return false;
    }

    void StartAutoDismiss(float dismissTime, System.Action dismissCallback)
    {
        StartCoroutine(AutoDismiss(dismissTime, dismissCallback));
    }

    IEnumerator AutoDismiss(float dismissTime, System.Action dismissCallback)
    {
        // WaitForSeconds follows scaled time, so while Time.timeScale is 0 the dialog never
        // dismisses itself.
        yield return new WaitForSeconds(dismissTime);
        Close();

        if (dismissCallback != null)
            dismissCallback();
    }
}
