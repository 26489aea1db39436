using UnityEngine;

public static class DialogUtil
{
    private const string DIALOG_PATH = "Dialogs/";

    public static Dialog ShowDialog(string name)
    {
        Dialog dialog = Object.Instantiate(Resources.Load<GameObject>(DIALOG_PATH + name)).GetComponent<Dialog>();
        dialog.Show();
        return dialog;
    }

    public static Dialog<T> ShowDialogWithContext<T>(string name, T context) where T : DialogContext
    {
        Dialog<T> dialog = Object.Instantiate(Resources.Load<GameObject>(DIALOG_PATH + name)).GetComponent<Dialog<T>>();
        dialog.ShowWithContext(context);
        return dialog;
    }
}
