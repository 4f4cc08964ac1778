/*
 * A Wheel variant whose collision enter and exit handlers pass each event on to Wheel's own
 * handling.
 */
using UnityEngine;

public class EnemyWheel : Wheel
{
	protected override void OnCollisionEnter2D(Collision2D collision)
	{
		base.OnCollisionEnter2D(collision);
	    if (collision.collider.tag == "platform")
	    {
	    }
	}

	protected override void OnCollisionExit2D(Collision2D collision)
	{
	    base.OnCollisionExit2D(collision);
		if (collision.collider.tag == "platform")
		{
		}
	}
}
