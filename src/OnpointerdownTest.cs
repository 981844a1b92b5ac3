/*
 * Counts begins and ends of the first touch and shows each running count in a text field: t1 for
 * Ended and t2 for Began.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class OnpointerdownTest :  MonoBehaviour
{
    public Text t1;
    public Text t2;
    private int endedCount= 0;
    private int beganCount = 0;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // touchCount is checked first because GetTouch(0) is only valid while a touch exists.
        if(Input.touchCount > 0)
        {
            
            if(Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                t1.text = (++endedCount).ToString();
            }
        }


        if (Input.touchCount > 0)
        {

            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                t2.text = (++beganCount).ToString();
            }
        }
    }
}
