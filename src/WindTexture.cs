/*
 * Scrolls two texture offsets along the horizontal wind direction, taken from the shared game wind
 * or CustomWind. It can also shift them by this object's own movement, and wraps them to about
 * -1..1. The negated offsets are written into the linked Water's wave_speed.
 */
using UnityEngine;

[AddComponentMenu("Util/WindTexture")]
public class WindTexture : MonoBehaviour {

	public bool GlobalWind = true;
	public Vector3 CustomWind = Vector3.one;
	private Vector2 offset1;
	private Vector2 offset2;

	public Vector2 Offset;

	// global
	public float PredkoscWarstwy1 = 1f;
	public float PredkoscWarstwy2 = 1f;

	private Vector2 vecPredkoscWarstwy1;
	private Vector2 vecPredkoscWarstwy2;

	public bool _Follow;
	public float _FollowFactor;
	private Transform m_CoTransform;
	private Vector3 m_vLastPos;
	public Water WodaMAC;

	void Start()
	{
		m_CoTransform = transform;
		m_vLastPos = m_CoTransform.position;
	}

	void Update () {
		Vector3 tempWind = GlobalWind ? GlobalGameData.Get().Wind : CustomWind;
		// Height is dropped before normalizing: wind (3,5,4) becomes (0.6,0,0.8), and speed 1 then
		// moves an offset by (0.0006, 0.0008) per second.
		tempWind.y = 0f;
        tempWind.Normalize ();

		vecPredkoscWarstwy1.x = tempWind.x * PredkoscWarstwy1 * 0.001f;
        vecPredkoscWarstwy1.y = tempWind.z * PredkoscWarstwy1 * 0.001f;

        vecPredkoscWarstwy2.x = tempWind.x * PredkoscWarstwy2 *  0.001f;
        vecPredkoscWarstwy2.y = tempWind.z * PredkoscWarstwy2 *  0.001f;

		// water
		if(WodaMAC)
		{
			// Written before this frame's advance, so wave_speed holds the offsets from the end of
			// the previous Update.
			WodaMAC.wave_speed.x = -offset1.x;
			WodaMAC.wave_speed.y = -offset1.y;
			WodaMAC.wave_speed.z = -offset2.x;
			WodaMAC.wave_speed.w = -offset2.y;
		}


		offset1 += vecPredkoscWarstwy1 * Time.deltaTime;
        offset2 += vecPredkoscWarstwy2 * Time.deltaTime;

        if(_Follow){
			// m_vLastPos only updates while _Follow is on, so turning it on later adds all the
			// movement since then in one step.
			Vector2 vPositionOffset = new Vector2 ((m_CoTransform.position - m_vLastPos).x * _FollowFactor,(m_CoTransform.position - m_vLastPos).z * _FollowFactor);
			offset1 += vPositionOffset;
			offset2 += vPositionOffset;
			m_vLastPos = m_CoTransform.position;
		}

             // Stepping back by 1 once per frame keeps components near -1..1 as long as they
             // change by less than 1 per frame.
             if(offset1.x > 1) offset1.x--;
        else if(offset1.x < -1) offset1.x++;
             if(offset1.y > 1) offset1.y--;
        else if(offset1.y < -1) offset1.y++;

             if(offset2.x > 1) offset2.x--;
        else if(offset2.x < -1) offset2.x++;
             if(offset2.y > 1) offset2.y--;
        else if(offset2.y < -1) offset2.y++;
	}

	void SetOffset(Vector2 offset) {
		Offset = offset;
	}
}
