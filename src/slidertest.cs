/*
 * Registers placement and follow callbacks with ShowHighController and RotController in Start, and
 * runs both follow steps every frame in Update. The show-height callbacks set the target to ground
 * level under this object, then keep it under the camera with a line up to it. The rotation
 * callbacks copy this object's facing at ground level, then follow this object's position.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class slidertest : MonoBehaviour
{
    public bool b;
    // Start is called before the first frame update
    void Start()
    {
        ShowHighController.Instance.InitPosition(b, showHightTrrans);
        ShowHighController.Instance.FollowFunction(ShowHightFollowFunction);
        RotController.Instance.InitPosition(b, rotTrans);
        RotController.Instance.FollowFunction(RotFollowFunction);

    }

    private void showHightTrrans(Transform trans)
    {
        trans.position = new Vector3(transform.position.x, 0, transform.position.z);
    }

    private void ShowHightFollowFunction(Transform trans)
    {
        FollowCameraWithLine(trans);
    }

    private void rotTrans(Transform trans)
    {
        trans.forward = transform.forward;
        trans.position = new Vector3(transform.position.x, 0, transform.position.z);
    }
    private void RotFollowFunction(Transform trans)
    {
        trans.position = transform.position;
    }

    private static void FollowCameraWithLine(Transform trans)
    {
        Transform cameraTrans = Camera.main.transform;
        trans.position = new Vector3(Camera.main.transform.position.x, 0, Camera.main.transform.position.z);
        LineRenderer lineRenderer = trans.GetComponent<LineRenderer>();
        // trans sits directly under the camera, so this distance is the camera's height above y =
        // 0. Within 0.5 units, the line and the child named neiquan are hidden.
        if ((cameraTrans.position - trans.position).magnitude > 0.5f)
        {
            lineRenderer.enabled = true;
            // trans must have a child named neiquan; otherwise Find returns null and the
            // gameObject access throws.
            trans.Find("neiquan").gameObject.SetActive(true);
            lineRenderer.SetPositions(new Vector3[] { trans.position,cameraTrans.position});
            // The texture's x scale is line length over width, so the texture tiles instead of
            // stretching: a 2-unit line of width 0.1 uses a scale of 20.
            lineRenderer.material.SetTextureScale("_MainTex", new Vector2(Vector3.Distance(trans.position,cameraTrans.position)/ lineRenderer.widthMultiplier, 1));
           
        }
        else
        {

            lineRenderer.enabled = false;
            trans.Find("neiquan").gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        ShowHighController.Instance.ExecuteFollowFunction();
        RotController.Instance.ExecuteFollowFunction();
    }
}
