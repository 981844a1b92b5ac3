/*
 * Undo record for clearing a selection. Init stores the product that was deselected and two
 * callbacks, then pushes the record onto RevocationCantroller's undo list, which also empties the
 * redo list. The record changes nothing itself. Undo and redo hand the stored product to the
 * revocation and recover callbacks, and a null callback is simply skipped.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CancelSelectBehaviour : RevocationBehaviour
{
    public Transform selectedProduct;

    Action<Transform> recover_action;
    public void Addrecover_action(Action<Transform> _recover_action)
    {
        // This replaces any callback set earlier rather than adding to it.
        this.recover_action = _recover_action;
    }

    Action<Transform> revocation_action;
    public void Addrevocation_action(Action<Transform> _revocation_action)
    {
        this.revocation_action = _revocation_action;
    }


    public override void ExecuteRecover()
    {
        base.ExecuteRecover();

        if (recover_action != null)
        {
            recover_action(selectedProduct);
        }
    }

    public override void ExecuteRevocation()
    {
        base.ExecuteRevocation();
        if (revocation_action != null)
        {
            revocation_action(selectedProduct);
        }
    }

    #region Init
    public void Init(Transform _selectedProduct, Action<Transform> _revocation_action, Action<Transform> _recover_action)
    {
        description = "取消选中操作";
        selectedProduct = _selectedProduct;
        this.revocation_action = _revocation_action;
        this.recover_action = _recover_action;

        RevocationCantroller.Instance.AddRevocationBehaviours(this);
    }
    #endregion
}
