/*
 * Undo record for an integer value changed from the property panel. Init stores the product, the
 * old and new values, and two callbacks, then pushes the record onto the undo list, which also
 * clears redo. Undo and redo pass the product and both values, old first, to the matching
 * callback, and skip a null one.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScaleChangedBehaviour : RevocationBehaviour
{
    public Transform product;
    public int oldScale;
    public int newScale;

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
            // Both values arrive in the same order for redo as for undo. The callback picks
            // newScale.
            recover_action(product, oldScale, newScale);
        }
    }

    public override void ExecuteRevocation()
    {
        base.ExecuteRevocation();
        if (revocation_action != null)
        {
            revocation_action(product, oldScale, newScale);
        }
    }


    #region Init
    /// <summary>
    /// descrip defaults to a fixed label, and callers can pass another one to describe the record.
    /// </summary>
    public void Init(Transform _Product, int _oldScale, int _newScale, Action<Transform, int, int> _revocation_action, Action<Transform, int, int> _recover_action,string descrip = "属性面板操作")
    {
        description = descrip;
        product = _Product;
        oldScale = _oldScale;
        newScale = _newScale;
        this.revocation_action = _revocation_action;
        this.recover_action = _recover_action;

        RevocationCantroller.Instance.AddRevocationBehaviours(this);
    }
    #endregion
}
