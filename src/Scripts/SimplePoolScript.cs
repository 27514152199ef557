using UnityEngine;
using System.Collections;

// A pool of inactive FX children: each ActivateObject shows the least recently used one at a position for a while.
public class SimplePoolScript : MonoBehaviour
{
	private int m_nextIndex;
	private int[] m_activations;

	public void ActivateObject(Vector3 p_position, float p_duration)
	{
		if (m_activations == null)
		{
			m_activations = new int[transform.childCount];
		}

		int index = m_nextIndex;
		m_nextIndex = (m_nextIndex + 1) % transform.childCount;

		GameObject fx = transform.GetChild(index).gameObject;
		fx.SetActive(false);
		fx.transform.position = p_position;
		fx.SetActive(true);

		StartCoroutine(DeactivateAfterDelay(index, ++m_activations[index], p_duration));
	}

	IEnumerator DeactivateAfterDelay(int p_index, int p_activation, float p_delay)
	{
		yield return new WaitForSeconds(p_delay);

		if (m_activations[p_index] == p_activation)
		{
			transform.GetChild(p_index).gameObject.SetActive(false);
		}
	}
}
