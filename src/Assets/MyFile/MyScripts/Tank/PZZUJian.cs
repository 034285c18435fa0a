/*
 * Declares an empty class in the Tank namespace, with no members.
 */
using UnityEngine;

namespace Assets.MyFile.MyScripts.Tank
{
    public class PZZUJian
    {
    }
}
