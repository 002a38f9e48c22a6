/*
 * Declares an empty internal MonoBehaviour, so it can be attached to Unity GameObjects.
 */
using UnityEngine;

internal class ChartboostMonoBehaviourHelper : MonoBehaviour
{
}
