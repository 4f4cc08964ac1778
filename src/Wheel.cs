using UnityEngine;

/// <summary>
/// Forwards platform contacts from this collider to its owner; Init must run before any collision.
/// </summary>
public class Wheel : MonoBehaviour
{
	AliveObject m_aliveObj;

	void Update()
	{
		
	}

	protected virtual void OnCollisionEnter2D(Collision2D collision)
	{
		if (collision.collider.tag == "platform")
		{
			// The counter is kept beside the platform, so the platform is cleared only when the
			// last contact ends.
			m_aliveObj.IncPlatform();
			var plat = collision.collider.GetComponent<Platform>();
			m_aliveObj.SetPlatform(plat);
			
		}
	}

	protected virtual void OnCollisionExit2D(Collision2D collision)
	{
		if (collision.collider.tag == "platform")
		{
			m_aliveObj.DecPlatform();
			if (!m_aliveObj.onPlatform)
				m_aliveObj.SetPlatform(null);
			
		}
	}

	public void Init(AliveObject obj)
	{

		m_aliveObj = obj;

	}
}
