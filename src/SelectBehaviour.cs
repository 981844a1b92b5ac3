/*
 * Undo record for a selection change. Init stores the previously selected product, the newly
 * selected one and two callbacks, then registers the record, clearing the redo list. Undo and redo
 * each pass both products, in the order old then new, to the matching callback. Either product may
 * be whatever the caller passed, and the callbacks decide how to apply it.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SelectBehaviour : RevocationBehaviour
{
    public Transform oldProduct;
    public Transform newProduct;

    Action<Transform, Transform> recover_action;

    public void Addrecover_action(Action<Transform, Transform> _recover_action)
    {
        this.recover_action = _recover_action;
    }

    Action<Transform, Transform> revocation_action;
    public void Addrevocation_action(Action<Transform, Transform> _revocation_action)
    {
        this.revocation_action = _revocation_action;
    }


    public override void ExecuteRecover()
    {
        base.ExecuteRecover();

        if (recover_action != null)
        {
            // The argument order is the same as for undo, so the recover callback must reselect
            // newProduct itself.
            recover_action(oldProduct, newProduct);
        }
    }

    public override void ExecuteRevocation()
    {
        base.ExecuteRevocation();
        if (revocation_action != null)
        {
            revocation_action(oldProduct, newProduct);
        }
    }


    #region Init
    public void Init(Transform _oldProduct, Transform _newProduct, Action<Transform, Transform> _revocation_action, Action<Transform, Transform> _recover_action)
    {
        description = "选中操作";
        oldProduct = _oldProduct;
        newProduct = _newProduct;
        this.revocation_action = _revocation_action;
        this.recover_action = _recover_action;

        RevocationCantroller.Instance.AddRevocationBehaviours(this);
    }
    #endregion
}
