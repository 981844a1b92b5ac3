/*
 * Positions the RectTransform children that carry ContentImmediate in rows, left to right and
 * wrapping downward, half a second after SortItem starts the Sort coroutine. It then stores the
 * container's width and computed height and calls OnSortFinish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MSGrid : MonoBehaviour
{
    public float  width;
    public float height;
    public float spacingx;
    public float spacingy;

    public Action OnSortFinish;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    [ContextMenu("yyyyyyyyyyyyyy")]
    public void SortItem()
    {
        StartCoroutine(Sort());
    }

    public IEnumerator Sort()
    {
        yield return new WaitForSeconds(0.5f);

        var trans = gameObject.GetComponent<RectTransform>();

        width = trans.rect.size.x;
        var x = 0f;
        var nextX = 0f;
        var y = 0f;
        var hang = 1;

        float mHeight = 0f;

        foreach (var item in transform.GetComponentsInChildren<ContentImmediate>())
        {
            var itemTrans = item.GetComponent<RectTransform>();
            // GetComponentsInChildren also returns this object's own component if it has one, so
            // that one is skipped.
            if (itemTrans.gameObject != gameObject)
            {

                var size = item.GetPreferredSize();
                mHeight = size.y;

                nextX = x + size.x + spacingx;
                // Example: width 300, spacingx 10, items 100 wide: the third item gives nextX 330
                // > 300, so it starts row two at x 0 and nextX becomes 110.
                if (nextX > width)
                {
                    hang++;

                    nextX = size.x + spacingx;
                    x = 0;
                    y = y - (spacingy + size.y);
                }

                itemTrans.localPosition = new Vector3(x, y);
                x = nextX;
            }

        }

        // Every row is sized by the last item's height, so two rows of 50 with spacingy 5 give
        // 110.
        height = (mHeight + spacingy) * hang;
        if (OnSortFinish != null)
        {
            OnSortFinish();
        }
    }
}
