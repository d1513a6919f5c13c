using UnityEngine;

/// <summary>
/// Hosts the coroutines of the menu states, which are not MonoBehaviours themselves.
/// </summary>
public class CmpEmpty : MonoBehaviour
{
}
