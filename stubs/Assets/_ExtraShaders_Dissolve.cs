// Stand-in for the dissolve shader script of the Extra Shaders asset (_ExtraShaders_Dissolve).
// Written from the scripts' calls: m_fTime, the dissolve's progress, grows with time while enabled, up to 1 (gone).
using UnityEngine;

public class _ExtraShaders_Dissolve : MonoBehaviour
{
	public float m_fTime = 0f;

	void Update ()
	{
		m_fTime += Time.deltaTime;
		if (m_fTime > 1f)
			m_fTime = 1f;
	}
}
