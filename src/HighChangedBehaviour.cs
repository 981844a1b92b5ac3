/*
 * Undo record for a height change. Init stores the product, the old and new heights, and two
 * callbacks, then registers the record, which also clears the redo list. Undo and redo each pass
 * the product with both heights, in the order old then new. The callback chooses which value to
 * apply, for example restoring oldHigh on undo.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HighChangedBehaviour : RevocationBehaviour
{
    public Transform product;
    public int oldHigh;
    public int newHigh;

    Action<Transform, int, int> recover_action;
    public void Addrecover_action(Action<Transform, int, int> _recover_action)
    {
        this.recover_action = _recover_action;
    }

    Action<Transform, int, int> revocation_action;
    public void Addrevocation_action(Action<Transform, int, int> _revocation_action)
    {
        this.revocation_action = _revocation_action;
    }

    public override void ExecuteRecover()
    {
        base.ExecuteRecover();

        if (recover_action != null)
        {
            // Both heights are passed in the same order as for undo, so the recover callback must
            // pick newHigh itself.
            recover_action(product, oldHigh, newHigh);
        }
    }

    public override void ExecuteRevocation()
    {
        base.ExecuteRevocation();
        if (revocation_action != null)
        {
            revocation_action(product, oldHigh, newHigh);
        }
    }


    #region Init
    public void Init(Transform _Product, int _oldHigh, int _newHigh, Action<Transform, int, int> _revocation_action, Action<Transform, int, int> _recover_action)
    {
        description = "调整高度操作";
        product = _Product;
        oldHigh = _oldHigh;
        newHigh = _newHigh;
        this.revocation_action = _revocation_action;
        this.recover_action = _recover_action;

        RevocationCantroller.Instance.AddRevocationBehaviours(this);
    }
    #endregion
}
