/*
 * Undo record for adding a product. Init stores the new product and two callbacks, then pushes the
 * record onto the undo list, which also discards any redo history. ExecuteRevocation and
 * ExecuteRecover only forward that product to the matching callback, and skip it when the callback
 * is null.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CreateNewProductBehaviour : RevocationBehaviour
{
    public Transform newProduct;

    Action<Transform> recover_action;
    public void Addrecover_action(Action<Transform> _recover_action)
    {
        // This overwrites whatever recover callback Init stored.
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
            recover_action(newProduct);
        }
    }

    public override void ExecuteRevocation()
    {
        base.ExecuteRevocation();
        if (revocation_action != null)
        {
            revocation_action(newProduct);
        }
    }

    #region Init
    public void Init(Transform _newProduct, Action<Transform> _revocation_action, Action<Transform> _recover_action)
    {
        description = "新增操作";
        newProduct = _newProduct;
        this.revocation_action = _revocation_action;
        this.recover_action = _recover_action;

        RevocationCantroller.Instance.AddRevocationBehaviours(this);
    }
    #endregion
}
