/*
 * Undo record for clearing many products at once. Init stores the list of removed products and two
 * callbacks, then registers the record, which also empties the redo list. Undo and redo pass that
 * list to the matching callback. The list is held by reference, so changes the caller makes to it
 * later are what the callbacks receive.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DeleteAllBehaviour : RevocationBehaviour
{
    public List<Transform> delProduct;

    Action<List<Transform>> recover_action;
    public void Addrecover_action(Action<List<Transform>> _recover_action)
    {
        // This replaces the existing callback rather than adding another.
        this.recover_action = _recover_action;
    }

    Action<List<Transform>> revocation_action;
    public void Addrevocation_action(Action<List<Transform>> _revocation_action)
    {
        this.revocation_action = _revocation_action;
    }


    public override void ExecuteRecover()
    {
        base.ExecuteRecover();

        if (recover_action != null)
        {
            recover_action(delProduct);
        }
    }

    public override void ExecuteRevocation()
    {
        base.ExecuteRevocation();
        if (revocation_action != null)
        {
            revocation_action(delProduct);
        }
    }

    #region Init
    public void Init(List<Transform> _delProduct, Action<List<Transform>> _revocation_action, Action<List<Transform>> _recover_action)
    {
        description = "清空操作";
        delProduct = _delProduct;
        this.revocation_action = _revocation_action;
        this.recover_action = _recover_action;

        RevocationCantroller.Instance.AddRevocationBehaviours(this);
    }
    #endregion
}
