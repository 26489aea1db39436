using UnityEngine;

/// <summary>
/// Base of the scene controllers: the back key closes the top dialog.
/// </summary>
public class BasePageController : MonoBehaviour
{
    protected virtual void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Dialog.TryCloseDialog();
        }
    }
}
