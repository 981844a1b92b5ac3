/*
 * A delegate type for handlers that take one Transform and return nothing.
 */
using UnityEngine;

public delegate void ModelTouchEvent(Transform transform);
