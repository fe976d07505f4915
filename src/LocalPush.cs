/*
 * Empty component that declares only a parameterless constructor and has no behavior.
 */
using UnityEngine;

public class LocalPush : MonoBehaviour
{
    public LocalPush()
    { }
}
