using UnityEngine;

/// <summary>
/// The song list's scroll. Song select turns it off (enabled = false) while a song's detail panel
/// is open so the list cannot move under it.
/// </summary>
public class InfiniteScroll : MonoBehaviour
{
}
