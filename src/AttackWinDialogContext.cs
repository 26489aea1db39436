/*
 * Holds the level number that was just won, for the dialog shown after a win.
 */
using UnityEngine;
using DG.Tweening;

public class AttackWinDialogContext : DialogContext {
    private int level;

    public AttackWinDialogContext(int level):base()
    {
        this.level = level;
    }
}
