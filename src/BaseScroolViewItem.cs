/*
 * Abstract MonoBehaviour base that holds a public height value and requires subclasses to
 * implement InitHight.
 */
using UnityEngine;

public abstract class BaseScroolViewItem : MonoBehaviour
{
    public float height;
    public abstract void InitHight();

}
