using UnityEngine;

/// <summary>
/// Marks a label that shows the coin count.
/// </summary>
public class CmpCoinAnimator : MonoBehaviour
{
}
