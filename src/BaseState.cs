/*
 * Base for per-object behaviour states: Enter, Update and Exit receive the owning AliveObject and
 * do nothing here, and type reports STATE_DEFAULT unless overridden.
 */
using UnityEngine;


public class BaseState
	{
	public const int STATE_DEFAULT = 0;
	public const int STATE_MOVE_TO_PLAYER = 1;
	public const int STATE_STAND = 2;
	public const int STATE_WANDER = 3;
	public const int STATE_SHOT_PLAYER = 4;


	public virtual void Enter (AliveObject obj)
			{

			}

	public virtual void Update (AliveObject obj)
			{

			}

	public virtual void Exit (AliveObject obj)
			{

			}


	public virtual int type
			{
				get { return STATE_DEFAULT; }
			}
	}
