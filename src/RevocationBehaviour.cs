/*
 * Base for undo/redo records. The controller calls ExecuteRevocation to undo and ExecuteRecover to
 * redo, and both do nothing unless overridden.
 */
using System.Data.SqlTypes;
using UnityEngine;

using UnityEngine.EventSystems;

using UnityEngine.UI;

[System.Serializable]
public class RevocationBehaviour
{
    public string description = string.Empty;
     
    public RevocationBehaviour()
    {
       
    }

    public virtual void ExecuteRevocation() { }

    public virtual void ExecuteRecover() { }
}
