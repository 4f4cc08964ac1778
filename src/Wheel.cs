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
			// The counter is kept beside the platform, so one wheel leaving clears the platform
			// even if another still touches it.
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
			m_aliveObj.SetPlatform(null);
			
		}
	}

	public void Init(AliveObject obj)
	{

		m_aliveObj = obj;

	}
}
