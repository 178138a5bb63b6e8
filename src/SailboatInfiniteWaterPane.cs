/*
 * Remembers in one static field which pane the boat entered first, counting a collider tagged
 * "Boat" or one whose parent is. A later pane cannot replace it until that pane sees the boat
 * leave.
 */
using UnityEngine;

public class SailboatInfiniteWaterPane : MonoBehaviour
{
	static private SailboatInfiniteWaterPane Current;

    private void OnTriggerEnter(Collider other)
    {
		if(other.CompareTag("Boat") || (other.transform.parent != null && other.transform.parent.CompareTag("Boat")))
		{
			// When panes overlap, the first one entered wins, and entering a second pane while one
			// is held changes nothing.
			if(Current == null)
			{
				Current = this;
			}
		}
    }
    /// <summary>
    /// Only the boat leaving clears Current.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
		if(Current == this && (other.CompareTag("Boat") || (other.transform.parent != null && other.transform.parent.CompareTag("Boat"))))
		{
			Current = null;
		}
    }

    private void OnTriggerStay(Collider other)
    {
    }
}
