/*
 * Undo record for deleting one product. Init keeps the deleted product and two callbacks, then
 * pushes the record onto RevocationCantroller's undo list, which also clears redo. The record does
 * no deleting itself; undo and redo only hand the stored product to the matching callback,
 * skipping a null one.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class DeleteBehaviour : RevocationBehaviour
{
    public Transform delProduct;

    Action<Transform> recover_action;
    public void Addrecover_action(Action<Transform> _recover_action)
    {
        // This overwrites the callback given to Init.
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
    public void Init(Transform _delProduct, Action<Transform> _revocation_action, Action<Transform> _recover_action)
    {
        description = "删除操作";
        delProduct = _delProduct;
        this.revocation_action = _revocation_action;
        this.recover_action = _recover_action;

        RevocationCantroller.Instance.AddRevocationBehaviours(this);
    }
    #endregion
}
