/*
 * Undo record for moving a product. Init stores the product, its positions before and after the
 * move, and two callbacks, then pushes the record onto the undo list, which also clears redo. Undo
 * and redo call their callback with the product and both positions, old first, and skip a null
 * callback. Nothing in this class moves the product.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class MoveProductBehaviour : RevocationBehaviour
{
    /// <summary>
    /// Both positions are stored as value copies when Init runs, so later movement of the product
    /// does not change them.
    /// </summary>
    private Vector3 oldPosition, newPosition;
    private Action<Transform, Vector3, Vector3> recover_action, revocation_action;
    /// <summary>
    /// oldPosition, newPosition and both callbacks are declared just above.
    /// </summary>
    public Transform product;

    public void Addrecover_action(Action<Transform, Vector3, Vector3> _recover_action)
    {
        this.recover_action = _recover_action;
    }

    public void Addrevocation_action(Action<Transform, Vector3, Vector3> _revocation_action)
    {
        this.revocation_action = _revocation_action;
    }


    public override void ExecuteRecover()
    {
        base.ExecuteRecover();

        if (recover_action != null)
        {
            // The same argument order is used for undo and redo, so each callback must choose
            // between oldPosition and newPosition itself.
            recover_action(product, oldPosition, newPosition);
        }
    }

    public override void ExecuteRevocation()
    {
        base.ExecuteRevocation();
        if (revocation_action != null)
        {
            revocation_action(product, oldPosition, newPosition);
        }
    }


    #region Init
    public void Init(Transform _Product, Vector3 _oldPosition, Vector3 _newPosition, Action<Transform, Vector3, Vector3> _revocation_action, Action<Transform, Vector3, Vector3> _recover_action)
    {
        description = "移动物品操作";
        product = _Product;
        oldPosition = _oldPosition;
        newPosition = _newPosition;
        this.revocation_action = _revocation_action;
        this.recover_action = _recover_action;

        RevocationCantroller.Instance.AddRevocationBehaviours(this);
    }
    #endregion
}
