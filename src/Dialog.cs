/*
 * Tracks open dialogs on one static stack shared by all dialogs. Show pushes the dialog and Close
 * pops it, together with anything stacked above it, then destroys its GameObject. TryCloseDialog
 * works on the topmost live dialog and first discards entries whose objects were already
 * destroyed. Dialog<T> adds a typed context that is stored before Show runs.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class DialogContext
{

    public DialogContext(string from = null)
    {
        From = from;
    }

    public string From { get; protected set; }
}

public class Dialog : MonoBehaviour
{
    static Stack<Dialog> dialogs = new Stack<Dialog>();

    /// <summary>
    /// 尝试关闭当前打开对话框。从栈顶开始尝试关闭，跳过栈中已被销毁的对话框。false表示没有任何对话框打开。
    /// </summary>
    /// <returns> true : 当前有对话框存在（允许关闭时将其关闭）， false : 没有对话框打开。</returns>
    public static bool TryCloseDialog()
    {
        if (dialogs.Count == 0) return false;
        while (dialogs.Count > 0 && dialogs.Peek() == null) dialogs.Pop();
        if (dialogs.Count == 0) return false;
        
        var _last = dialogs.Peek();

        if(null != _last )
        {
            if(!_last.Closable())
            {
                return true;
            }
            // Popping first means the later Close finds this dialog no longer in the stack, so
            // Close only destroys the object.
            dialogs.Pop();
            _last.Close();
        }
        return true;
    }

    public static bool HasDialogShowing()
    {
        if (null == dialogs || dialogs.Count == 0) return false;
        return dialogs.Count > 0;
    }

    protected virtual void PlayShowSound()
    {
        SoundHelper.DialogAppear();
    }

    public virtual void Show()
    {
        // Requires a Canvas on the same GameObject. The lookup result is used without a null
        // check.
        var _canvas = GetComponent<Canvas>();
        _canvas.worldCamera = Camera.main;
        _canvas.sortingLayerName = "UI";
        PlayShowSound();
        dialogs.Push(this);
    }

    public virtual void Close()
    {
        // Pops entries until this dialog is removed. Dialogs above it leave the stack but are not
        // destroyed here.
        while(dialogs.Count > 0 && dialogs.Contains(this))
        {
            
            Dialog top = dialogs.Pop();
            if(top == this)
            {
                break;
            }
            
        }
        Destroy(this.gameObject);
    }

    public void ClearAllDialogs()
    {
        dialogs.Clear();
    }

    public virtual bool Closable()
    {
        return true;
    }
}


public class Dialog<T> : Dialog where T : DialogContext
{
    protected T dialogContext;


    public void ShowWithContext(T context)
    {
        // The context is set before Show, so an overridden Show can read dialogContext.
        SetContext(context);
        Show();
    }

    protected void SetContext( T context )
    {
        this.dialogContext = context;
    }
}
