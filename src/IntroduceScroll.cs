/*
 * Lets a UI panel be dragged upward by its child, moving a second transform by the same vertical
 * amount. A short release snaps both back, a longer one slides them out with Move, and PlayAnim1
 * slides them back with MoveBack. The isplaying flag blocks dragging and starting a second
 * animation while one runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

public partial class IntroduceScroll : MonoBehaviour, IDragHandler,IPointerDownHandler,IPointerUpHandler {
    private Vector3 uiPosition, foluiPosition, oldposition, fololdposition;

    public Transform followtrans;
    Vector2 pointPosition;
    RectTransform parentRectTransform;
    bool isplaying=false;
    /// <summary>
    /// Screen.width / 2048, so Screen.height / scale is the screen height in units where the screen
    /// width is 2048; a 1024x768 screen gives scale 0.5 and 1536.
    /// </summary>
    float scale;
    public void OnDrag(PointerEventData eventData)
    {
        if (parentRectTransform == null || isplaying)
        {
            return;
        }
       
        Vector2 localPosition;
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRectTransform, eventData.position, eventData.pressEventCamera, out localPosition))
        {
            // The offset is measured from the press point, not from the last frame. Only upward
            // offsets are applied, so dragging back below the start leaves the panel where it was.
            Vector3 offset = (Vector3)(localPosition-pointPosition) ;
            if (offset.y > 0)
            {                
                transform.parent.localPosition = new Vector3(transform.parent.localPosition.x, (uiPosition + offset).y, 0);
                followtrans.localPosition = new Vector3(followtrans.localPosition.x, (foluiPosition + offset).y, 0);
            }
            
            
        }
       
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Press positions are stored so the drag offset and the snap-back in OnPointerUp both
        // refer to where the press began.
        uiPosition = transform.parent.localPosition;
        foluiPosition = followtrans.localPosition;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRectTransform,eventData.position,eventData.pressEventCamera,out pointPosition);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // A release that moved less than 100 units puts both back where the press began; a
        // longer drag slides the panel away.
        if ((uiPosition - transform.parent.localPosition).magnitude < 100)
        {
            transform.parent.localPosition = uiPosition;
            followtrans.localPosition = foluiPosition;
            return;
        }
        else
            PlayAnim();
    }

    public void PlayAnim()
    {
        if (isplaying)
            return;
        isplaying = true;
        StartCoroutine(Move());
    }

    IEnumerator Move()
    {
        // Target y is the full scaled screen height for the panel and half of it for the follower.
        Vector3 targetPos =new Vector3(transform.parent.localPosition.x,Screen.height/scale,0);
        Vector3 followPos = new Vector3(followtrans.localPosition.x, Screen.height / scale/2, 0);
        while (true)
        {
            // The loop stops within 5 units and snaps to the target; each frame closes 20% of the
            // gap, so 768 units takes 23 frames, since 768 × 0.8^23 ≈ 4.5.
            if(!((transform.parent.localPosition-targetPos).magnitude>5))
            {
                isplaying = false;
                transform.parent.localPosition = targetPos;
                followtrans.localPosition = followPos;
                yield break;
            }
            Debug.Log("----------------------------");
            transform.parent.localPosition = Vector3.Lerp(transform.parent.localPosition,targetPos,0.2f);
            followtrans.localPosition = Vector3.Lerp(followtrans.localPosition, followPos, 0.2f);
            yield return null;
        }
    }

    public void PlayAnim1()
    {
        if (isplaying)
            return;
        isplaying = true;
        StartCoroutine(MoveBack());
    }

    IEnumerator MoveBack()
    {
        Vector3 targetPos = new Vector3(transform.parent.localPosition.x, 0,0);
        // The return puts the panel at y 0 and the follower half a scaled screen height below.
        Vector3 followPos = new Vector3(followtrans.localPosition.x, Screen.height/scale * -0.5f, 0);
        while (true)
        {
            if (!((transform.parent.localPosition - targetPos).magnitude > 5))
            {
                isplaying = false;
                transform.parent.localPosition = targetPos;
                followtrans.localPosition = followPos;
                yield break;
            }
            Debug.Log("----------------------------");
            transform.parent.localPosition = Vector3.Lerp(transform.parent.localPosition, targetPos, 0.2f);
            followtrans.localPosition = Vector3.Lerp(followtrans.localPosition, followPos, 0.2f);
            yield return null;
        }

      
    }
    void Awake()
    {
        scale = Screen.width / 2048f;
        // The drag is measured in the grandparent's space because the parent itself moves.
        parentRectTransform = transform.parent.parent as RectTransform;
        oldposition = transform.parent.localPosition;
        fololdposition = new Vector3(2048/2,Screen.height/scale/2*-1,0);
    }
	void Start () {
       
	
	}
	
	void Update () {
	
	}
}
