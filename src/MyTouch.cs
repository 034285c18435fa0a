/*
 * Holds touch-drag settings and state fields; it defines no methods.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MyTouch : MonoBehaviour
{
    bool back = true;
    bool Dra;
    float floatx;
    Vector2 oldPos;
    public float TouchMoveSpeed=1;
   public MoveTexture MoveT;
}
