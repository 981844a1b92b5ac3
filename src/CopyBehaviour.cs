/*
 * Undo record for a copy. Init keeps the copied product and the two callbacks, then registers the
 * record with RevocationCantroller, which also clears the redo list. Undo calls the revocation
 * callback and redo calls the recover callback, each with the stored copy. A missing callback
 * makes that step do nothing.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CopyBehaviour : RevocationBehaviour
{
    public Transform copyProduct;


    Action<Transform> recover_action;
    public void Addrecover_action(Action<Transform> _recover_action)
    {
        // Assignment overwrites the callback that Init set.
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
            recover_action(copyProduct);
        }
    }

    public override void ExecuteRevocation()
    {
        base.ExecuteRevocation();
        if (revocation_action != null)
        {
            revocation_action(copyProduct);
        }
    }


    #region Init
    public void Init(Transform _copyProduct, Action<Transform> _revocation_action, Action<Transform> _recover_action)
    {
        description = "复制操作";
        copyProduct = _copyProduct;
        this.revocation_action = _revocation_action;
        this.recover_action = _recover_action;

        RevocationCantroller.Instance.AddRevocationBehaviours(this);
    }
    #endregion
}
