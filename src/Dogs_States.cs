/*
 * Dog behaviour states, switched through dog.ChangeState with a DogState value. Sit plays the sit
 * animation and moves to Follow once the target has stayed too far away, or at another height on a
 * platform, for longer than dog.timeOffset. Follow puts the dog on the first cached target point
 * each frame and calls dog.RemovePoint, shortcutting the path on level ground. It returns to Sit
 * once grounded near the target or out of points.
 */
using System.Collections.Generic;
using UnityEngine;

public class DogBaseState
{
    public virtual void Enter(Dog dog)
    {

    }

    public virtual void Update(Dog dog)
    {

    }

    public virtual void Exit(Dog dog)
    {

    }
}


public class DogSitState : DogBaseState
{

    private float m_currentOffset;

    public override void Enter(Dog dog)
    {
        dog.PlayAnimation(DogAnimType.SIT);
    }

    public override void Update(Dog dog)
    {

        float dist = (dog.transform.position - dog.target.transform.position).magnitude;
        // The condition is met when the dog is farther than dog.positionOffset, or when the target
        // is on a platform more than 0.1 above or below the dog.
        if (dist > dog.positionOffset ||
            (dog.target.onPlatform &&
             Mathf.Abs(dog.transform.position.y - dog.target.transform.position.y) > 0.1f))
        {
            m_currentOffset += Time.deltaTime;
            if(m_currentOffset > dog.timeOffset)
            {
                dog.ChangeState(DogState.FOLLOW);
            }

        }

    }

    public override void Exit(Dog dog)
    {
        base.Exit(dog);
    }


    


}

public class DogFollowState : DogBaseState
{
    private List<Vector2> m_positions = new List<Vector2>();

    public override void Enter(Dog dog)
    {
        dog.PlayAnimation(DogAnimType.RUN);

        // This assigns the dog's list reference rather than a copy, so changes made through
        // dog.cachedTargetPos show up in m_positions.
        m_positions = dog.cachedTargetPos;
    }

    public override void Update(Dog dog)
    {

        TrimPath(dog);

        float distToTarget = Mathf.Abs(dog.transform.position.x - dog.target.transform.position.x);

        // With no recorded points, the target's current position is used so that m_positions[0]
        // below exists.
        if(m_positions.Count == 0)
        {
            m_positions.Add(dog.target.transform.position);
        }

       

        dog.transform.position = m_positions[0];
        dog.RemovePoint();

        if (dog.IsOnFloor())
        {
            if (dog.IsOnTheOneFloorWithTarget() && distToTarget < dog.positionOffset)
            {
                dog.ChangeState(DogState.SIT);
            }




            if(m_positions.Count == 0)
            {
                dog.ChangeState(DogState.SIT);
            }
        }
    }

    public override void Exit(Dog dog)
    {
        base.Exit(dog);
    }


    private void TrimPath(Dog dog)
    {
        if (m_positions.Count == 0)
        {
            return;
        }

        if (!dog.IsOnFloor() || !dog.target.onPlatform)
        {
            return;
        }

        if (Mathf.Abs(m_positions[0].y - dog.transform.position.y) > 0.1f)
        {
            return;
        }



        Vector2 dogPoint = dog.transform.position - new Vector3(m_positions[0].x, m_positions[0].y, 0);
        Vector2 playerPoint = dog.transform.position - dog.target.transform.position;


        // The first point is removed when it lies on the other side of the dog from the target,
        // then the next point is checked recursively; e.g. dog x 5, point x 6, target x 3 gives
        // offsets -1 and 2, so the point is dropped.
        if ((dogPoint.x > 0 && playerPoint.x < 0) ||
           (dogPoint.x < 0 && playerPoint.x > 0))
        {
            dog.RemovePoint();
            TrimPath(dog);
        }

    }
}

public class DogDeadState : DogBaseState
{
    public override void Enter(Dog dog)
    {
        base.Enter(dog);
    }

    public override void Update(Dog dog)
    {
        base.Update(dog);
    }

    public override void Exit(Dog dog)
    {
        base.Exit(dog);
    }

}
