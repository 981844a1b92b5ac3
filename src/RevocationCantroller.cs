/*
 * Runs undo and redo over two lists used as stacks, with the newest record at the end. Recording a
 * new action appends it to the undo list, dropping the oldest at maxCount, and clears the redo
 * list. Undo runs the newest record and moves it to the redo list; redo does the reverse without
 * clearing anything. After each change, the changed list's count is raised through
 * revocation_action or recover_action, which Awake ties to the buttons' interactable state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class RevocationCantroller : MonoBehaviour
{
    public static RevocationCantroller Instance;

    public Button revocationButton;
    public Button recoverButton;

    /// <summary>
    /// This caps the undo list. When the list already holds exactly this many records, the oldest
    /// is removed before the add: with 10 held, an 11th push drops index 0 and the count stays 10.
    /// </summary>
    public int maxCount = 10;

    //撤销队列
    public List<RevocationBehaviour> revocationBehaviours = new List<RevocationBehaviour>();
    //恢复队列
    public List<RevocationBehaviour> recoverBehaviours = new List<RevocationBehaviour>();

    public List<int> ints = new List<int>();

    public event Action<int> revocation_action;

    public event Action<int> recover_action;

    private void Awake()
    {
        Instance = this;
  
        // Click handlers and interactable updates are wired only for buttons assigned in the
        // inspector. An unassigned button leaves its event with no handler from here.
        if (revocationButton)
        {
            revocationButton.onClick.AddListener(On_Button_Revocation);
            revocation_action += RevocationCantroller_revocation_action;
        }

        if (recoverButton)
        {
            recoverButton.onClick.AddListener(On_Button_Recover);
            recover_action += RevocationCantroller_recover_action;
        }
    }

    private void RevocationCantroller_recover_action(int count)
    {
        // A count of zero disables the button, and any positive count enables it.
        recoverButton.interactable = count > 0;
    }

    private void RevocationCantroller_revocation_action(int count)
    {
        revocationButton.interactable = count > 0;
    }

    #region 功能API
    /// <summary>
    /// 添加操作
    /// </summary>
    public void AddRevocationBehaviours(RevocationBehaviour revocationBehaviour, bool clear =true)
    {
        if (revocationBehaviours.Count==maxCount)
        {
            revocationBehaviours.RemoveAt(0);
        }
        revocationBehaviours.Add(revocationBehaviour);

        // New actions pass clear as true, which throws away the redo history. On_Button_Recover
        // passes false so that the remaining redo records survive.
        if (clear)
        {
            recoverBehaviours.Clear();
            recover_action?.Invoke(recoverBehaviours.Count);
        }

        revocation_action?.Invoke(revocationBehaviours.Count);
    }
    /// <summary>
    /// 删除操作
    /// </summary>
    public void DelRevocationBehaviours( int index)
    {
        // Callers pass the last index, so this pops the newest record.
        revocationBehaviours.RemoveAt(index);
        revocation_action?.Invoke(revocationBehaviours.Count);
    }

    /// <summary>
    /// 添加恢复撤销的操作
    /// </summary>
    public void AddRecoverBehaviours(RevocationBehaviour revocationBehaviour)
    {
        recoverBehaviours.Add(revocationBehaviour);
        recover_action?.Invoke(recoverBehaviours.Count);
    }

    /// <summary>
    /// 删除恢复撤销的操作
    /// </summary>
    public void DelRecoverBehaviours(int index)
    {
        recoverBehaviours.RemoveAt(index);
        recover_action?.Invoke(recoverBehaviours.Count);
    }
    #endregion

    #region 撤销/恢复操作

    public void On_Button_Revocation()
    {
        if(revocationBehaviours.Count > 0)
        {
            // The same record object is moved between lists: its undo runs first, then it is
            // appended to the redo list, and finally it is removed from the end of the undo list.
            revocationBehaviours[revocationBehaviours.Count - 1].ExecuteRevocation();
            AddRecoverBehaviours(revocationBehaviours[revocationBehaviours.Count - 1]);
            DelRevocationBehaviours(revocationBehaviours.Count - 1);
        }

    }

    public void On_Button_Recover()
    {
        if (recoverBehaviours.Count > 0)
        {
            recoverBehaviours[recoverBehaviours.Count - 1].ExecuteRecover();
            // Re-adding with clear set to false keeps the redo list intact, but it can still drop
            // the oldest undo record when the undo list is at maxCount.
            AddRevocationBehaviours(recoverBehaviours[recoverBehaviours.Count - 1],false);
            DelRecoverBehaviours(recoverBehaviours.Count - 1);
        }
    }
    #endregion

    void Update()
    {

    }
}
