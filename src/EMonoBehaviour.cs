using UnityEngine;

namespace Bingo
{
    /// <summary>
    /// The base class of the game's scripts.
    /// </summary>
    public class EMonoBehaviour : MonoBehaviour
    {
    }
}
