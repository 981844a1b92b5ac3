/*
 * Undo record for rotating a product. Init stores the product, its rotations before and after, and
 * two callbacks. It registers the record only when the two rotations differ, which also clears the
 * redo list. Undo and redo pass the product and both rotations, old first, to the matching
 * callback, and skip a null one.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;

using UnityEngine.UI;
using Quaternion = UnityEngine.Quaternion;

public partial class RotateBehaviour : RevocationBehaviour
{
    /// <summary>
    /// Both rotations are captured as values in Init. They are unaffected by later rotation of the
    /// product.
    /// </summary>
    private Quaternion oldrot, newrot;
    private Action<Transform, Quaternion, Quaternion> recover_action, revocation_action;
    /// <summary>
    /// oldrot, newrot and both callbacks are declared just above.
    /// </summary>
    public Transform product;


    public void Addrecover_action(Action<Transform, Quaternion, Quaternion> _recover_action)
    {
        this.recover_action = _recover_action;
    }

    public void Addrevocation_action(Action<Transform, Quaternion, Quaternion> _revocation_action)
    {
        this.revocation_action = _revocation_action;
    }


    public override void ExecuteRecover()
    {
        base.ExecuteRecover();

        if (recover_action != null)
        {
            // Undo and redo share this argument order, so the callback must choose which rotation
            // to apply.
            recover_action(product, oldrot, newrot);
        }
    }

    public override void ExecuteRevocation()
    {
        base.ExecuteRevocation();
        if (revocation_action != null)
        {
            revocation_action(product, oldrot, newrot);
        }
    }


    #region Init
    public void Init(Transform _Product, Quaternion _oldrot, Quaternion _newrot, Action<Transform, Quaternion, Quaternion> _revocation_action, Action<Transform, Quaternion, Quaternion> _recover_action)
    {
        description = "旋转物品操作";
        product = _Product;
        oldrot = _oldrot;
        newrot = _newrot;
        this.revocation_action = _revocation_action;
        this.recover_action = _recover_action;

        // Unity's Quaternion inequality is approximate. A rotation that ends at, or very near, its
        // start is therefore not recorded, and the redo list is left untouched.
        if (_oldrot != _newrot)
        {
            RevocationCantroller.Instance.AddRevocationBehaviours(this);
        }

    }
    #endregion
}
